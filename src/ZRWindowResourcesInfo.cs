/*
 * Tells the player how much of a resource they need. It picks the icon for Money, Expa or Keys and
 * shows the bank button only for Money, moving the cancel button left to make room. It then fills
 * the label and amount and opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowResourcesInfo : ZRWindow 
{
    public static ZRWindowResourcesInfo instance;
    
    public Image icon;

    public Sprite money;
    public Sprite expa;
    public Sprite keys;

    public Text key;
    public Text value;

    public GameObject cancel;
    public GameObject toBank;

	void Start () 
	{
		instance = this;
        Show(false);
	}

    public void Show(ZRUserParam param, int need)
    {
        // Any other param leaves the icon sprite null.
        Sprite sprite = null;

        switch (param)
        {
            case ZRUserParam.Money:
                sprite = money;
                break;
            case ZRUserParam.Expa:
                sprite = expa;
                break;
            case ZRUserParam.Keys:
                sprite = keys;
                break;
        }

        icon.sprite = sprite;

        toBank.gameObject.SetActive(param == ZRUserParam.Money);

        RectTransform t = (RectTransform)cancel.transform;

        // Resets to centre on each call, so a previous Money call's offset does not stay.
        t.anchoredPosition = Vector3.zero;

        if (toBank.activeSelf)
        {
            t.anchoredPosition = new Vector3(-256, 0, 0);
        }

        // The label key is "lbl" plus the enum name, such as "lblKeys".
        key.text = ZRExtensions.Translate("lblNeed") + " (" + ZRExtensions.Translate("lbl"+param.ToString()) + "):";
        value.text = need.ToString();

        Show(true);
    }
}
