/*
 * Shows the login with its rank, plus money, experience and keys, and applies changes to those
 * counters stored in PlayerPrefs under each parameter's name. ChangeValue turns down any change
 * that would go below zero and opens the resources window with the shortfall instead. Otherwise it
 * clamps the result to the parameter's maximum, saves it and updates the matching label. The
 * static methods use the instance set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRPlayer : MonoBehaviour {
    public static ZRPlayer instance;
    public Text login;
    public Text money;
    public Text experience;
    public Text keys;
	// Use this for initialization
	void Awake ()
    {
        instance = this;
    }

    void Start()
    { 
        UpdateLogin();
        // A zero delta loads, saves and shows the current value, so first run writes each default.
        ChangeValue(ZRUserParam.Expa, 0);
        ChangeValue(ZRUserParam.Money, 0); 
        ChangeValue(ZRUserParam.Keys, 0); 
    }

    public static void UpdateLogin()
    {
        int battles = PlayerPrefs.GetInt(ZRUserParam.Battles.ToString(), 0);
        ZRRank rank = ZRStaff.GetRank(battles);
        string color = "color:white";
        string rankString = "lblRank01".Translate();
        if (rank != null)
        {
            rankString = rank.name.Translate();
            color = "color:" + rank.color.ToHex();
        }

        instance.login.text = PlayerPrefs.GetString("login", string.Empty) + (string.Format("[{0}]", rankString)).SetFormating(color);
    }

    public static bool ChangeValue(ZRUserParam parameter, int delta)
    {

        if (instance == null)
            return false;

        int @default = parameter.Default();

        if (ZRStaff.instance != null && ZRStaff.instance.cheatBild)
        {
            // In the cheat build an unsaved parameter starts at half its maximum instead of its
            // default.
            @default = parameter.Max() / 2;
        }

        int value = PlayerPrefs.GetInt(parameter.ToString(), @default);
        // Example: a stored 30 with delta -50 gives -20, so the window shows a need of 20 and
        // nothing is saved.
        if (value + delta < 0)
        {
            ZRWindowResourcesInfo.instance.Show(parameter, Mathf.Abs(value + delta));
            return false;
        }
        value += delta;

        value = Mathf.Clamp(value, 0, parameter.Max());
        PlayerPrefs.SetInt(parameter.ToString(), value);

        // The rank shown after the login depends on the battle count, so the login text is
        // rebuilt.
        if (parameter == ZRUserParam.Battles)
        {
            UpdateLogin();
        }

        switch (parameter)
        {
            case ZRUserParam.Money:
                instance.money.text = value.ToString();
                break;
            case ZRUserParam.Expa:
                instance.experience.text = value.ToString();
                break;
            case ZRUserParam.Keys:
                instance.keys.text = value.ToString();
                break;
            default:
                break;
        }
        return true;
    }
    public static int GetParam(ZRUserParam parameter)
    {
        return PlayerPrefs.GetInt(parameter.ToString(), parameter.Default());
    }
}
