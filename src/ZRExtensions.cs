/*
 * Provides small helpers used across the game: screen-space conversion, default and cap values for
 * user parameters, slot-to-action mapping, random picks, merging buff settings, recursive layer
 * changes, choosing a task, rich-text wrapping, translation lookup, and color to hex. They are
 * extension methods on Unity, list and enum types, and several read shared state from PlayerPrefs,
 * ZRStaff or ZRLocalization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ZRExtensions
{
	#region Unity

	#region Vectors

	// World -> GUI
	public static Vector2 ToGUI(this Vector3 world, Camera camera)
	{
		// Screen coordinates are shifted so the origin is the screen center. Screen.width / 2 is
		// integer division, so an odd width loses half a pixel.
		Vector2 tmp = camera.WorldToScreenPoint(world);

		float x = tmp.x - Screen.width / 2;
		float y = tmp.y - Screen.height / 2;

		return new Vector2(x, y);
	}

	public static Vector2 To2DTK(this Vector2 tmp, float textureWidth)
    {
        // Uses the same centering, then offsets by textureWidth and scales down by 100.
        float x = tmp.x - Screen.width / 2 + textureWidth;
        float y = tmp.y - Screen.height / 2;

        return new Vector2(x, y) / 100;
    }

	#endregion

	#region User params settings

	public static int Default(this ZRUserParam par)
	{
		switch(par)
		{
		case ZRUserParam.Keys:
			return 10;
		
        // Money defaults to 2048 and keys to 10; every other parameter defaults to 0.
        case ZRUserParam.Money:
            return 2048;
			
		default:
			return 0;
		}
	}

	public static int Max(this ZRUserParam par)
	{
		switch(par)
		{
		// Keys cap at 10, the same as their default; every other parameter caps at 10000000.
		case ZRUserParam.Keys:
			return 10;
			
		case ZRUserParam.Money:
			return 10000000;
			
		default:
			return 10000000;
		}
	}

	#endregion

	#region Actions

	public static ZRAction ToAction(this ZRBattleSlot slot)
	{
		switch(slot)
		{
		case ZRBattleSlot.Main:
			return ZRAction.Shoot;

		case ZRBattleSlot.Additional:
			return ZRAction.Alternative;

		case ZRBattleSlot.Unique:
			return ZRAction.Ability;

		// Slots without a mapping give None.
		default:
			return ZRAction.None;
		}
	}

	#endregion

	#region RandomIndex

	public static T RandomIndex<T>(this List<T> lst)
	{
		// An empty list gives default(T), which is null for reference types. The int overload of
		// Random.Range excludes its upper bound, so every index can be picked.
		if(lst.Count == 0)
		{
			return default(T);
		}
		
		return lst[UnityEngine.Random.Range(0, lst.Count)];
	}

	public static T RandomIndex<T>(this T[] lst)
	{
		if(lst.Length == 0)
		{
			return default(T);
		}
		
		return lst[UnityEngine.Random.Range(0, lst.Length)];
	}

	#endregion

	public static List<ZRLevelUp> Clone(this List<ZRLevelUp> obj)
	{
		List<ZRLevelUp> res = new List<ZRLevelUp>();
		for(int i = 0; i < obj.Count; i++)
		{
			res.Add(obj[i].Clone());
		}
		return res;
    }
#endregion
    #region Buffs

    // ZRSettings
    public static ZRSettings GetSettings(this List<ZRBuff> buffs)
    {
        ZRSettings settings = new ZRSettings();

        for (int i = 0; i < buffs.Count; i++)
        {
            // Periodic buffs are left out. Every other buff's settings are merged into a fresh
            // object through Contact, in list order.
            if (buffs[i].type == ZRBuffType.Periodic)
            {
                continue;
            }

            settings.Contact(buffs[i].settings);
        }

        return settings;
    }
	#endregion

	#region Transform

    public static void SetLayerRecursively(this GameObject obj, int newLayer)
    {
        // An object on the Marker layer keeps its layer, and its whole subtree is left unchanged.
        if (null == obj || obj.layer == LayerMask.NameToLayer("Marker"))
        {
            return;
        }
        
        obj.layer = newLayer;
        
        foreach (Transform child in obj.transform)
        {
            // Children on layers 20 and 22 are skipped together with their descendants.
            if (null == child || child.gameObject.layer == 20 || child.gameObject.layer == 22)
            {
				continue;
			}
			
			SetLayerRecursively(child.gameObject, newLayer);
		}
	}
	#endregion


	#region Tasks

	public static ZRTask GetNext(this List<ZRTask> tasks, ZRTask current)
	{
		int next = -1;

		// The kind of the first task decides the rule, so an empty list throws.
		switch(tasks[0].type)
		{
		case ZRTaskType.Main:
			// The stored id defaults to the first task's id. ZRTask.Begin and ZRTask.Complete
			// write this value, and a negative value such as a nextId of -1 yields null.
			int curId = PlayerPrefs.GetInt("MainQuest_" + ZRStaff.instance.act, tasks[0].id);
			if(curId >= 0)
			{
				// IndexOf gives -1 when the task is not in this list, which also makes the method
				// return null.
				next = tasks.IndexOf(ZRStaff.instance.questsById[curId]);
			}
			break;

		case ZRTaskType.Arena:
			// Arena, Event, Survival and Tournament all pick uniformly; any other kind returns
			// null.
			next = UnityEngine.Random.Range(0, tasks.Count);
			break;

		case ZRTaskType.Event:
			next = UnityEngine.Random.Range(0, tasks.Count);
			break;

		case ZRTaskType.Survival:
			next = UnityEngine.Random.Range(0, tasks.Count);
			break;

		case ZRTaskType.Tournament:
			next = UnityEngine.Random.Range(0, tasks.Count);
			break;
		}

		if(next >= 0)
		{
			return tasks[next];
		}

		return null;
    }
    #endregion

    #region Text Format
    public static string SetFormating(this string text, string format)
    {
        Dictionary<TextParameter, string> pars = new Dictionary<TextParameter, string>();
        // The format is semicolon-separated key:value pairs, for example
        // "color:red;size:20;style:b,i". Keys are matched case-insensitively, unknown keys are
        // ignored, and a repeated known key makes Dictionary.Add throw.
        string[] parameters = format.Split(new char[] {';'});

        for(int i = 0; i < parameters.Length; i++)
        {
            string[] setter = parameters[i].Split(new char[] {':'});
            if(setter[0].ToLower() == "color")
            {
                pars.Add(TextParameter.Color, setter[1]);
            }
            if(setter[0].ToLower() == "size")
            {
                pars.Add(TextParameter.Size, setter[1]);
            }
            if(setter[0].ToLower() == "style")
            {
                pars.Add(TextParameter.Style, setter[1]);
            }
        }
        return SetFormating(text, pars);
    }

    public static string SetFormating(this string text, Dictionary<TextParameter, string> parameters)
    {
        string res = text;
        // Tags nest outward in a fixed order: color, then size, then each style in list order. So
        // "Hi" with color red and styles b,i becomes <i><b><color=red>Hi</color></b></i>.
        if(parameters.ContainsKey(TextParameter.Color))
        {
            res = string.Format("<color={0}>{1}</color>", parameters[TextParameter.Color], res);
        }
        if(parameters.ContainsKey(TextParameter.Size))
        {
            res = string.Format("<size={0}>{1}</size>", parameters[TextParameter.Size], res);
        }
        if(parameters.ContainsKey(TextParameter.Style))
        {
            string[] styles = parameters[TextParameter.Style].Split(new char[] {','});
            for(int i = 0; i < styles.Length; i++)
            {
                res = string.Format("<{0}>{1}</{0}>", styles[i], res);
            }
        } 
        return res;
    }

    #endregion

    #region Localization

    public static string Translate(this string key)
    {
        // Without a localization instance or a matching entry, the key itself is returned.
        if(ZRLocalization.instance == null)
        {
            return key;
        }

        if(!ZRLocalization.instance.localized.ContainsKey(key))
        {
            return key;
        }

        return ZRLocalization.instance.localized[key];
    }

	#endregion

	public static string ToHex(this Color color)
	{
		// Channels are truncated, so 0.5 becomes 127 and prints as 7f. Alpha is not included.
		int r = (int)(color.r * 255);
		int g = (int)(color.g * 255);
		int b = (int)(color.b * 255);

		return "#" + r.ToString("x2") + g.ToString("x2") + b.ToString("x2");
	}
}
