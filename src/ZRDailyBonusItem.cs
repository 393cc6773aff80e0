/*
 * Shows one daily bonus as a list entry. New loads the UIDailyItem prefab and Set fills it from
 * the bonus data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRDailyBonusItem : MonoBehaviour
{
    public Image icon;
    public Text day;
    public Text title;

    public Text description;

    public Image currency;
    public Text value;

    public Toggle toggle;

    public static ZRDailyBonusItem New(ZRDailyBonus daily)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/UIDailyItem"));
        ZRDailyBonusItem item = go.GetComponent<ZRDailyBonusItem>();

        item.Set(daily);

        return item;
    }

    public void Set(ZRDailyBonus daily)
    {
        icon.sprite = daily.icon;
        // Days are stored from zero and shown from one, so day 0 reads 1.
        day.text = (daily.day + 1).ToString();
        title.text = daily.title.Translate();

        description.text = daily.description.Translate();

        currency.sprite = daily.currencyIcon;
        value.text = daily.value.ToString();

        // A reward with no user parameter hides the currency icon, and the toggle marks days
        // already gotten.
        currency.gameObject.SetActive(daily.param != ZRUserParam.None);

        toggle.isOn = daily.gotten;
    }
}
