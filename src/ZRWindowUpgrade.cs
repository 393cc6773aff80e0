/*
 * Detail popup for one upgrade: translated name, a random description, cost and icon. It hides the
 * buy button for a free or already upgraded item. It centres cancel when upgraded and otherwise
 * shifts it left beside buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowUpgrade : ZRWindow 
{
    public static ZRWindowUpgrade instance;

    public Image icon;
    public Text title, description, cost;
    public GameObject buy, cancel;

	void Start () 
	{
		instance = this;
        Show(false);
	}
	

	
	public void Show (ZRUpgradeStaff upgrade) 
	{
        title.text = ZRExtensions.Translate(upgrade.name);
        description.text = ZRExtensions.Translate(ZRExtensions.RandomIndex(upgrade.descriptions));
        cost.text = upgrade.cost.ToString();
        icon.sprite = upgrade.icon;

        // With cost 0 and not upgraded, buy is hidden while cancel stays at -256.
        buy.gameObject.SetActive(upgrade.cost != 0 && upgrade.state != ZRItemState.Upgraded);
        ((RectTransform)cancel.transform).anchoredPosition = new Vector2(upgrade.state == ZRItemState.Upgraded ? 0 : -256, ((RectTransform)cancel.transform).anchoredPosition.y);

        Show(true);
	}

    public override void Show(bool value)
    {
        base.Show(value);
    }
}
