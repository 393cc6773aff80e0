/*
 * Keeps the toggles of one vehicle slot in step with the saved choice: on each vehicle change
 * raised by ZRStaff it reads the slot's PlayerPrefs value, ticks the matching toggle and pushes
 * the value back through ZRStaff.SetWeapon, while the SetSlot methods send user choices the same
 * way. Subscribing in Awake and unsubscribing in OnDestroy keeps destroyed toggles off the static
 * event.
 */
using UnityEngine;

public class ZRToggle : MonoBehaviour
{
    public ZRToggleType type;
    public int vehicleId;
    public ZRBattleSlot slot;

    void Awake()
    {
        ZRStaff.OnVehicleChoosenEvent += SetVehicleId;
    }

    void OnDestroy()
    {
        ZRStaff.OnVehicleChoosenEvent -= SetVehicleId;
    }

    public UnityEngine.UI.Toggle[] toggles;

    public void SetVehicleId(int id)
    {
        if (toggles == null || toggles.Length == 0)
            toggles = GetComponentsInChildren<UnityEngine.UI.Toggle>(true);

        vehicleId = id;
        string key = "Vehicle(" + vehicleId + ")_Module(" + slot + ")";
        // The main slot defaults to 0, the first toggle; other slots default to -1, which leaves a
        // single toggle off.
        int value = PlayerPrefs.GetInt(key, slot == ZRBattleSlot.Main ? 0 : -1);

        if (toggles.Length > 1)
        {
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].isOn = i == value;
            }
        }
        else
        {
            if (toggles.Length > 0)
                toggles[0].isOn = value >= 0;
            else
                Debug.Log("Toggles Length = 0", this);
        }
        ZRStaff.SetWeapon(vehicleId, slot, value);
    }

    public void ClickSlot(int weaponId)
    {
        int tutorialId = -1;
        // Weapon ids 0, 1 and 2 map to tutorial steps 7, 8 and 9; any other id passes -1 to
        // ZRTutorialSystem.Check.
        switch (weaponId)
        {
            case 0: tutorialId = 7;
                break;
            case 1: tutorialId = 8;
                break;
            case 2: tutorialId = 9;
                break;
        }

        ZRTutorialSystem.Check(tutorialId);
    }

    public void SetSlot(int weaponId) 
	{
        if (toggles.Length > weaponId && toggles[weaponId].isOn)
            ZRStaff.SetWeapon(vehicleId, slot, weaponId);
    }

    public void SetSlot() 
	{
        if (toggles == null || toggles.Length == 0)
            toggles = GetComponentsInChildren<UnityEngine.UI.Toggle>();
				
        // A single toggle stores 1 for on and -1 (none installed) for off.
        ZRStaff.SetWeapon(vehicleId, slot, toggles[0].isOn ? 1 : -1);
	}
}
