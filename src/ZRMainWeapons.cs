/*
 * Shows each weapon module's experience fill and level on the UI row at the same index. Start
 * loads the modules once and draws them. Refresh is static and goes through the instance set in
 * Awake, so it can only run after Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZRMainWeapons : MonoBehaviour
{
    public static ZRMainWeapons instance;
    private List<ZRModuleStaff> weapons = new List<ZRModuleStaff>();
    public List<ZRWeaponInfo> weaponsInfo = new List<ZRWeaponInfo>();

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        weapons = ZRStaff.GetModules();
        Refresh();
    }

    public static void Refresh()
    {
        for (int i = 0; i < instance.weapons.Count; i++)
        {
            // Modules beyond the last UI row are left undrawn.
            if (i > instance.weaponsInfo.Count - 1)
                break;
            instance.weaponsInfo[i].expa.fillAmount = instance.weapons[i].expa.experience.percent;
            instance.weaponsInfo[i].level.SetLevel(instance.weapons[i].expa.level);
        }
    }
}

[System.Serializable]
public class ZRWeaponInfo
{
    public ZRLevelGroup level;
    public Image expa;
}
