/*
 * Maps reference names to prefab arrays, filled once in Awake from the inspector list. It returns
 * a chosen or random prefab by name through a static instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ZRReferenceContainer : MonoBehaviour 
{
    public static ZRReferenceContainer instance;

    public List<ZRReference> references;

    public Dictionary<String, GameObject[]> refs = new Dictionary<String, GameObject[]>();

    void Awake()
    {
        instance = this;

        Init();

        Debug.Log((this.name + " Awake").SetFormating("color:cyan"));
    }

    void Init()
    {
        for (int i = 0; i < references.Count; i++)
        {
            // Only the first entry with a given name is kept, and later duplicates are skipped.
            if (refs.ContainsKey(references[i].name))
            {
                continue;
            }

            refs.Add(references[i].name, references[i].prefabs);
        }
    }

    public static GameObject GetRef(String name)
    {
        return GetRefVar(name, -1);
    }

    public static GameObject GetRefVar(String name, Int32 variant)
    {
        var arr = instance.refs[name];
        // A variant of -1, which GetRef always passes, picks a random index across the whole
        // array.
        if (variant == -1)
        {
            variant = UnityEngine.Random.Range(0, arr.Length);
        }

        return arr[variant];
    }
}
