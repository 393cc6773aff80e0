/*
 * Mirrors one vehicle's unique ability in a toggle button. Refresh loads the vehicle's ability and
 * icon and shows whether the ability is installed. Change writes the toggle's state back as the
 * weapon in the unique battle slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRAbilityButton : MonoBehaviour
{
    public Toggle toggle;

    public int vehicleId;

    public Image icon;

    public int weaponId = 4;

    public void Refresh(ZRVehicleStaff vehicle)
    {
        if (ZRStaff.instance == null)
        {
            return;
        }

        vehicleId = vehicle.id;

        weaponId = vehicle.abilityId;

        // A negative ability id keeps whatever icon was set before.
        if (weaponId >= 0)
        {
            icon.sprite = ZRStaff.GetModules()[weaponId].icon;
        }

        // Shown once a Uniq step installed the ability; on while it is installed.
        gameObject.SetActive(vehicle.GetLevelByWay(ZRLevelType.Uniq).index > 0);
        toggle.isOn = vehicle.abilityInstalled != -1;
    }

    public void Change()
    {
        ZRStaff.SetWeapon(ZRBattleSlot.Unique, toggle.isOn ? weaponId : -1);
    }
}
