/*
 * Message window: the static Show(string) puts text in the label and opens the single instance,
 * and does nothing before Awake has set it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowInfo : ZRWindow
{

    public static ZRWindowInfo instance;

    public Text text;

    void Awake()
    {
        instance = this;
    }

    public static void Show(string text)
    {
        if (instance == null) return;
        instance.text.text = text;
        instance.Show(true);
    }

    public override void Show(bool value)
    {
        base.Show(value);
    }

}
