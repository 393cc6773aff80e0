/*
 * Draws two fill bars per setting, one for the current settings and one for the reference set
 * passed in as zero. Start indexes the serialized rows by setting and keeps the first row for a
 * repeated key. UpdateValues stores both sets and redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ZRSettingsInfo : MonoBehaviour {
    public List<ZRSettingInfo> settingsInfo = new List<ZRSettingInfo>();
    public Dictionary<ZRSetting, ZRSettingInfo> dict = new Dictionary<ZRSetting,ZRSettingInfo>();

    ZRSettings settings = new ZRSettings();
    ZRSettings zero = new ZRSettings();
	// Use this for initialization
	void Start ()
    {
        for (int i = 0; i < settingsInfo.Count; i++)
        {
            if(!dict.ContainsKey(settingsInfo[i].setting))
                dict.Add(settingsInfo[i].setting, settingsInfo[i]);
        }
	}

    public void UpdateValues(ZRSettings settings, ZRSettings zero)
    {
        this.settings = settings;
        this.zero = zero;
        Refresh();
    }
	
	public void Refresh ()
    {
        // Names and values pair by index, and the zero set is read at the same index. It needs at
        // least as many values; names without a row are skipped.
        for (int i = 0; i < settings.names.Count; i++)
        {
            if (dict.ContainsKey(settings.names[i]))
            {
                dict[settings.names[i]].progressBar.fillAmount =
                    settings.values[i].percent;
                dict[settings.names[i]].progressBarZero.fillAmount =
                    zero.values[i].percent;
            }
        }
	}
}
[System.Serializable]
public class ZRSettingInfo
{
    public ZRSetting setting;
    public Image progressBar;
    public Image progressBarZero;
}
