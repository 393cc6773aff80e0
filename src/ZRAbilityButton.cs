using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Toggle for a vehicle's unique ability; turning it off sets the Unique slot to -1.
/// </summary>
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

        if (weaponId >= 0)
        {
            icon.sprite = ZRStaff.GetModules()[weaponId].icon;
        }

        // Hidden when abilityInstalled is -1, even if abilityId was valid.
        gameObject.SetActive(vehicle.abilityInstalled != -1);
    }

    public void Change()
    {
        ZRStaff.SetWeapon(ZRBattleSlot.Unique, toggle.isOn ? weaponId : -1);
    }
}
