/*
 * Builds one alert row from the UIAlert prefab, fills the two names, and hides the icon background
 * when no sprite is given; the caller places the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRAlert : MonoBehaviour
{
    public Text killer;
    public Image iconBG;
    public Image icon;
    public Text victim;

    public static ZRAlert New(string killer, Sprite icon, string victim)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/UIAlert"));
        ZRAlert alert = go.GetComponent<ZRAlert>();

        alert.killer.text = killer;
        alert.iconBG.gameObject.SetActive(icon != null);
        alert.icon.sprite = icon;
        alert.victim.text = victim;

        return alert;
    }
}
