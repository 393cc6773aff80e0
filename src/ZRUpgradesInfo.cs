// UpgradesInfoClass
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each upgradesInfo entry and the toggle at the same index display one ZRUpgradeSlot, and index
/// holds the slot last chosen.
/// </summary>
public class ZRUpgradesInfo : MonoBehaviour
{
    public static ZRUpgradesInfo instance;
    public List<ZRUpgradeInfo> upgradesInfo = new List<ZRUpgradeInfo>();

    public int index;

    public UnityEngine.UI.Toggle[] toggles;

    public List<ZRUpgradeSlot> slots = new List<ZRUpgradeSlot>();

    /// <summary>
    /// Toggles are read once here and must be in the same order as upgradesInfo.
    /// </summary>
    void Start()
    {
        instance = this;
        for (int i = 0; i < upgradesInfo.Count; i++)
        {
            upgradesInfo[i].levelGroup.gameObject.SetActive(false);
        }

        toggles = GetComponentsInChildren<UnityEngine.UI.Toggle>();
    }

    public void SetUpgrade(int index)
    {
        if (toggles[index].isOn)
        {
            this.index = index;
            Refresh();
        }
    }

    public void Refresh()
    {
        if (index < 0 || index > upgradesInfo.Count - 1)
            return;

        ZRWindowUpgradesStore.instance.Show(true);
    }

    public void ShowWindow()
    {
        ZRUpgradeStaff upgradeStaff = ZRStaff.GetUpgradeById(slots[index].upgId);
        ZRWindowUpgrade.instance.Show(upgradeStaff);
        upgradesInfo[index].bg.gameObject.SetActive(upgradeStaff.cost == 0);
    }

    /// <summary>
    /// An empty list keeps the previous display; otherwise every entry is redrawn, and entries
    /// beyond slots.Count are hidden.
    /// </summary>
    public void SetSlots(List<ZRUpgradeSlot> slots)
    {
        this.slots = slots;

        if (slots.Count == 0)
            return;

        Debug.Log(ZRExtensions.SetFormating("SLOTS: ", "color:magenta") + slots.Count);
        for (int i = 0; i < upgradesInfo.Count; i++)
        {
            Refresh(i);
        }
    }

    public void CloseWindow()
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = false;
        }

        ZRWindowUpgrade.instance.Show(false);
        ZRWindowUpgradesStore.instance.Show(false);
    }

    public void BuyUpgrade()
    {
        if (index < 0 || index > slots.Count - 1)
            return;

        ZRUpgradeStaff upgradeStaff = ZRStaff.GetUpgradeById(slots[index].upgId);

        // The store window is shown again only when the purchase succeeds.
        if(upgradeStaff.Buy())
            Refresh();
    }

    void Refresh(int i)
    {
        // Hides entries without a slot; an upgId of -1 shows the empty marker instead of the icon
        // and level.
        toggles[i].gameObject.SetActive(i < slots.Count);

        if (!toggles[i].gameObject.activeSelf)
            return;

        upgradesInfo[i].empty.SetActive(slots[i].upgId == -1);
        upgradesInfo[i].image.gameObject.SetActive(slots[i].upgId != -1);
        upgradesInfo[i].levelGroup.gameObject.SetActive(slots[i].upgId != -1);

        if (slots[i].upgId == -1)
        {
            return;
        }

        ZRUpgradeStaff upgradeStaff = ZRStaff.GetUpgradeById(slots[i].upgId);
        if (upgradeStaff != null)
        {
            upgradesInfo[i].levelGroup.SetLevel(upgradeStaff.expa.level);
            upgradesInfo[i].image.sprite = upgradeStaff.icon;
        }

    }

    /// <summary>
    /// Any slot already holding the dragged upgrade is emptied first, so it sits in one slot:
    /// upgrade 5 in slot 0 dropped on slot 2 empties slot 0 and fills slot 2.
    /// </summary>
    public static void OnDrop(int slotId)
    {
        Debug.Log("OnDragOver");
        if (ZRStaff.instance.dragUpgradeId == -1)
            return;
        for (int i = 0; i < instance.slots.Count; i++)
        {
            if (instance.slots[i].upgId == ZRStaff.instance.dragUpgradeId)
            {
                instance.slots[i].SetUpgrade(-1);
                instance.Refresh(i);
            }
        }

        instance.slots[slotId].SetUpgrade(ZRStaff.instance.dragUpgradeId);
        instance.Refresh(slotId);
    }
}
