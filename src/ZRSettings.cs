using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings by name: names and values are parallel lists, found through a lookup that Init builds
/// (and that is rebuilt on its own when the lists change size, so a set works before Init).
/// </summary>
[Serializable]
public class ZRSettings
{
    public List<ZRSetting> names = new List<ZRSetting>();
    public List<ZRValue> values = new List<ZRValue>();

    private Dictionary<ZRSetting, int> lookup;
    private int lookupCount = -1;

    public int count
    {
        get
        {
            return this.names.Count;
        }
    }

    /// <summary>
    /// Rebuilds the lookup from the lists; safe to call again. A repeated name keeps its first entry.
    /// </summary>
    public void Init()
    {
        this.lookup = new Dictionary<ZRSetting, int>();
        for (int i = 0; i < this.names.Count; i++)
        {
            if (!this.lookup.ContainsKey(this.names[i]))
            {
                this.lookup.Add(this.names[i], i);
            }
        }
        this.lookupCount = this.names.Count;
    }

    private int IndexOf(ZRSetting setting)
    {
        if (this.lookup == null || this.lookupCount != this.names.Count)
        {
            this.Init();
        }
        int index;
        if (this.lookup.TryGetValue(setting, out index))
        {
            return index;
        }
        return -1;
    }

    private void Add(ZRSetting setting, ZRValue value)
    {
        this.names.Add(setting);
        this.values.Add(value);
        this.Init();
    }

    /// <summary>
    /// The stored value itself. An absent setting is added as a blank (zeros), so changes made
    /// through the result stay.
    /// </summary>
    public ZRValue this[ZRSetting setting]
    {
        get
        {
            return this[setting, true];
        }
    }

    /// <summary>
    /// Get: the stored value itself; an absent setting gives a blank (zeros), which is kept only when
    /// add is true. Set: stores the value, adding the setting when absent; null removes it.
    /// </summary>
    public ZRValue this[ZRSetting setting, bool add]
    {
        get
        {
            int index = this.IndexOf(setting);
            if (index >= 0)
            {
                return this.values[index];
            }
            ZRValue blank = new ZRValue();
            if (add)
            {
                this.Add(setting, blank);
            }
            return blank;
        }
        set
        {
            int index = this.IndexOf(setting);
            if (value == null)
            {
                if (index >= 0)
                {
                    this.names.RemoveAt(index);
                    this.values.RemoveAt(index);
                    this.Init();
                }
                return;
            }
            if (index >= 0)
            {
                this.values[index] = value;
            }
            else
            {
                this.Add(setting, value);
            }
        }
    }

    public bool Contains(ZRSetting setting)
    {
        return this.IndexOf(setting) >= 0;
    }

    /// <summary>
    /// Deep copy, usable at once.
    /// </summary>
    public ZRSettings Clone()
    {
        ZRSettings result = new ZRSettings();
        for (int i = 0; i < this.names.Count; i++)
        {
            result.names.Add(this.names[i]);
            result.values.Add(this.values[i].Clone());
        }
        result.Init();
        return result;
    }

    /// <summary>
    /// Scales min, current and max of each setting that koefs also holds by the koef's current
    /// value. Settings koefs lacks are left alone, so an empty set changes nothing.
    /// </summary>
    public void Multyply(ZRSettings koefs)
    {
        for (int i = 0; i < this.names.Count; i++)
        {
            if (koefs.Contains(this.names[i]))
            {
                Scale(this.values[i], koefs[this.names[i], false].current);
            }
        }
    }

    /// <summary>
    /// Scales every setting.
    /// </summary>
    public void Multyply(float koef)
    {
        for (int i = 0; i < this.values.Count; i++)
        {
            Scale(this.values[i], koef);
        }
    }

    /// <summary>
    /// Weapon bonuses: scales the settings both hold, as Multyply does.
    /// </summary>
    public void Koef(ZRSettings koefs)
    {
        this.Multyply(koefs);
    }

    /// <summary>
    /// Adds the other's current value to min, current and max of each setting both hold.
    /// </summary>
    public void Addition(ZRSettings settings)
    {
        for (int i = 0; i < this.names.Count; i++)
        {
            if (settings.Contains(this.names[i]))
            {
                float delta = settings[this.names[i], false].current;
                this.values[i].min += delta;
                this.values[i].current += delta;
                this.values[i].max += delta;
            }
        }
    }

    /// <summary>
    /// Merges in copies of the settings this set lacks; those it already holds keep their value.
    /// </summary>
    public void Contact(ZRSettings settings)
    {
        for (int i = 0; i < settings.names.Count; i++)
        {
            if (!this.Contains(settings.names[i]))
            {
                this.Add(settings.names[i], settings.values[i].Clone());
            }
        }
    }

    private static void Scale(ZRValue value, float koef)
    {
        value.min *= koef;
        value.current *= koef;
        value.max *= koef;
    }
}
