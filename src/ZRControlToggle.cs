/*
 * Binds a toggle to one control mode. The toggle starts on when the saved ControlMode, Arcade by
 * default, matches its mode, and the mode is applied only when the toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRControlToggle : MonoBehaviour
{
    public ZRControlMode controlMode;

    Toggle toggle;

    void Start()
    {
        toggle = GetComponent<Toggle>();

        toggle.isOn = PlayerPrefs.GetInt("ControlMode", (int)ZRControlMode.Arcade) == (int)controlMode;
    }

    public void Choose()
    {
        if (toggle == null)
        {
            return;
        }

        if (toggle.isOn)
        {
            ZRUIDispatcher.SetControl(controlMode);
        }
    }
}
