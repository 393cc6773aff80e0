/*
 * One level-up choice in the UI. Set stores a level-up entry and shows its icon and level. Check
 * reports whether its index is still below the group's maximum, and Choose passes the selection to
 * ZRWindowLevelUp when the toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRUILevelUpWay : MonoBehaviour
{
    public int          index;
    public Toggle       toggle;
    public Image        icon;
    public ZRLevelGroup levelGroup;
    public ZRLevelType  type            = ZRLevelType.Settings;

    [System.NonSerialized]
    public ZRLevelUp    levelUp;

    public void Set(ZRLevelUp lUp)
    {
        levelUp             = lUp;
        icon.sprite         = lUp.icon;
        levelGroup.SetLevel (lUp.index);
    }

    public bool Check()
    {
        return levelUp.index < levelGroup.maxLevel;
    }

    public void Choose()
    {
        if (toggle.isOn) { ZRWindowLevelUp.Select(levelUp, index); }
    }
}
