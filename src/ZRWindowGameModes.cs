/*
 * Game modes window that registers its instance and starts hidden; its Show adds nothing to the
 * base.
 */
using UnityEngine;

public class ZRWindowGameModes : ZRWindow
{
    public static ZRWindowGameModes instance;

    void Awake()
    {
        instance = this;
        Show(false);
    }

    public override void Show(bool value)
    {
        base.Show(value);
    }
}
