/*
 * Builds a key-to-text table for the device language at startup, falling back to English for each
 * key. Each UI Text under a Canvas found by FindObjectOfType is rewritten through Translate, both
 * in Awake and after every scene load. The object persists across scenes. ZRLocalizedItem collects
 * one key's per-language values into a dictionary, and ZRTranslatedValue holds one language's
 * text.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ZRLocalization : MonoBehaviour 
{
    public static ZRLocalization instance;

    public List<ZRLocalizedItem> items;
    public Dictionary<String, String> localized = new Dictionary<string, string>();

    public SystemLanguage language = SystemLanguage.Russian;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);

        language = Application.systemLanguage;

        Init();
        TranslateAll();
    }

    void OnLevelWasLoaded(Int32 id)
    {
        // In the loader scene, whichever copy is not the current static instance destroys its
        // GameObject.
        if (Application.loadedLevelName == "lev_Loader" && instance != this)
        {
            Destroy(this.gameObject);
        }

        TranslateAll();
    }

    void TranslateAll()
    {
        // Inactive Text objects are included, and only the one Canvas found is searched.
        var txts = FindObjectOfType<Canvas>().GetComponentsInChildren<UnityEngine.UI.Text>(true);

        for (int i = 0; i < txts.Length; i++)
        {
            txts[i].text = txts[i].text.Translate();
        }
    }

    void Init()
    {
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            item.Init();

            var l = language;
            // A key with no entry for the device language falls back to English. An item with
            // neither is left out of the table. Add throws if two items share a key.
            if (!item.translated.ContainsKey(l))
            {
                l = SystemLanguage.English;
            }

            if (item.translated.ContainsKey(l))
            {
                localized.Add(item.key, item.translated[l]);
            }
        }

        Debug.Log(this.name + " inited: " + language.ToString().SetFormating("color:magenta"));
    }
}

[Serializable]
public class ZRLocalizedItem
{
    public String key;
    public RALNEZOLocalizationType type;

    public System.Collections.Generic.List<ZRTranslatedValue> values = new System.Collections.Generic.List<ZRTranslatedValue>();

    public System.Collections.Generic.Dictionary<SystemLanguage, String> translated = new System.Collections.Generic.Dictionary<SystemLanguage, String>();

    public ZRLocalizedItem()
    {
        
    }

    public ZRLocalizedItem(String key, RALNEZOLocalizationType type, System.Collections.Generic.List<SystemLanguage> languages)
    {
        this.key = key;
        this.type = type;

        for (int i = 0; i < languages.Count; i++)
        {
            values.Add(new ZRTranslatedValue(languages[i]));
        }
    }

    public void Init()
    {
        for (int i = 0; i < values.Count; i++)
        {
            // The first value for a language wins and later repeats are ignored. Calling Init
            // again adds only languages not already present.
            if (!translated.ContainsKey(values[i].language))
            {
                translated.Add(values[i].language, values[i].value);
            }
        }
    }
}

[Serializable]
public class ZRTranslatedValue
{
    public SystemLanguage language;
    public String value = "Item";

    public ZRTranslatedValue()
    {
        
    }

    public ZRTranslatedValue(SystemLanguage language)
    {
        this.language = language;
        // New entries get placeholder text built from the language name.
        value = "TODO: " + language.ToString();
    }
}
