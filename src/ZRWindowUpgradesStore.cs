/*
 * Upgrade store with a hint panel. Start collects store entries from the children. Choose(index)
 * selects an entry by array index and fills the hint, and a negative index hides the hint.
 * Show(true) re-chooses the last selection, or hides the hint. Buy asks the selected entry to buy
 * and refreshes on success.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowUpgradesStore : ZRWindow
{
    public static ZRWindowUpgradesStore instance;

    public ZRUpgradeStore[] upgrades;
    public GameObject hint;

    // Hint
    public Text title, description, cost;
    public GameObject cancel, buy;

    ZRUpgradeStore current;

    void Start()
    {
        instance = this;
        upgrades = GetComponentsInChildren<ZRUpgradeStore>();
        Show(false);
    }

    public override void Show(bool value)
    {
        if(value)
        {
            // current.id is used as an index into upgrades, so each entry's id must equal its
            // position.
            Choose(current == null ? -1 : current.id);
        }

        base.Show(value);
    }

    public void Choose(int index)
    {
        hint.SetActive(index >= 0);

        if(index >= 0)
        {
            current = upgrades[index];
            Refresh();
        }
    }

    void Refresh()
    {
        ZRUpgradeStaff upgrade = current.upgrade;

        title.text = ZRExtensions.Translate(upgrade.name);
        description.text = ZRExtensions.Translate(ZRExtensions.RandomIndex(upgrade.descriptions));
        // A Bought upgrade shows its next level's expa cost; any other state shows the base cost.
        cost.text = upgrade.state == ZRItemState.Bought ? upgrade.GetNextLevelExpaCost().ToString() : upgrade.cost.ToString();

        ((RectTransform)cancel.transform).anchoredPosition = new Vector2(upgrade.state == ZRItemState.Upgraded ? 0 : -256, ((RectTransform)cancel.transform).anchoredPosition.y);
        buy.gameObject.SetActive(upgrade.state != ZRItemState.Upgraded);
    }

    public void Buy()
    {
        if(current != null && current.Buy())
        {
            Refresh();
        }
    }
}
