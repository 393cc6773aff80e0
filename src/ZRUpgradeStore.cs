/*
 * Shop tile for one upgrade. Init runs once, from Start or from a caller: it binds the toggle and
 * level group, then loads the upgrade from ZRStaff by id, or hides the tile when the id is
 * negative. Refresh shows the icon, the bought marker and the level. Choose passes the id to the
 * store window. The drag callbacks set or clear ZRStaff's drag id and move the drag image, but
 * only for upgrades in state Used or later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ZRUpgradeStore : MonoBehaviour, IDragHandler, IBeginDragHandler, IDropHandler, IEndDragHandler
{
    [System.NonSerialized]
    public      ZRUpgradeStaff  upgrade;
    public      int             id      = -1;
    public      Toggle          toggle;
    public      Image           icon;
    public      ZRLevelGroup    levelGroup;
    public      GameObject      marker;

    private     bool            inited;
    private     void            Start()
    {
        Init();
    }

    public      void            Init()
    {
        // The inited flag makes Init run its body once, so a caller can run it before Start.
        if (inited)             { return; }
        inited                  = true;

        // Replaces any toggle or level group set in the Inspector with the components found on
        // this object and its children.
        toggle                  = GetComponent<Toggle>();
        levelGroup              = GetComponentInChildren<ZRLevelGroup>();

        if (id >= 0)
        {
            upgrade             = ZRStaff.GetUpgradeById(id);
        }
        else
        {
            gameObject.SetActive(false);
        }

        Refresh();
    }

    public      bool            Buy()
    {
        upgrade                 .Buy();
        Refresh();
        // Returns true in every case.
        return true;
    }

    private     void            Refresh()
    {
        // A tile hidden for a negative id never gets an upgrade, so Refresh does nothing for it.
        if (upgrade == null)    { return; }

        icon.sprite             = upgrade.icon;
        // The marker shows only in state Bought, while the level group shows from Used onward, by
        // enum order.
        marker.gameObject       .SetActive(upgrade.state == ZRItemState.Bought);
        levelGroup.gameObject   .SetActive(upgrade.state  >=  ZRItemState.Used);
        levelGroup.SetLevel     (upgrade.expa.level);
    }
    public      void            Choose()
    {
        if (toggle.isOn) { ZRWindowUpgradesStore.instance.Choose(id); }
    }

    public      void    OnBeginDrag (PointerEventData eventData)
    {
        // Upgrades below Used cannot start a drag.
        if (upgrade.state >= ZRItemState.Used)
        {
            ZRStaff.SetDrag     (this.id);
        }
    }

    public      void    OnDrop      (PointerEventData eventData)
    {
        if (upgrade.state >= ZRItemState.Used)
        {
            // Dropping onto a tile clears the drag id, and so does ending the drag.
            ZRStaff.SetDrag     (-1);
        }
    }

    public      void    OnDrag      (PointerEventData eventData)
    {
        if (upgrade.state >= ZRItemState.Used)
        {
            ZRStaff.DragImageForCursor    ();
        }
    }

    public      void    OnEndDrag   (PointerEventData eventData)
    {
        if (upgrade.state >= ZRItemState.Used)
        {
            ZRStaff.SetDrag        (-1);
        }
    }
}
