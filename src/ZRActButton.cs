/*
 * Starts the map window on its act, but only when the toggle has just turned on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRActButton : MonoBehaviour
{
    public Toggle toggle;

    public int act;

    public void Send()
    {
        if (toggle.isOn)
        {
            ZRWindowMap.instance.Init(act);
        }
    }
}
