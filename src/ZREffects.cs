/*
 * Holds effect entries, each with an array of prefab variants, and spawns one as a child of the
 * effects object through the static Play methods. The sized overload spawns through the plain one,
 * then multiplies the start size of every particle system under the result.
 */
using UnityEngine;
using System;

[Serializable]
public class ZREffect
{
    public String name;
    public Int32 id;
    public GameObject[] variants;
}

public class ZREffects : MonoBehaviour 
{
    public static ZREffects instance;

    public System.Collections.Generic.List<ZREffect> effects = new System.Collections.Generic.List<ZREffect>();

    void Awake()
    {
        instance = this;
    }

    public static GameObject Play(int id, int variant, Vector3 position, Quaternion rotation, float size)
    {
        var go = Play(id, variant, position, rotation);
        if (go == null) return null;

        var psys = go.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < psys.Length; i++)
        {
            psys[i].startSize *= size;
        }

        return go;
    }

    public static GameObject Play(int id, int variant, Vector3 position, Quaternion rotation)
    {
        // Id -1 means no effect and returns null.
        if (id == -1)
        {
            return null;
        }

        var ind = variant;
        if (ind == -1)
        {
            // A variant of -1 picks a random prefab of the entry. The id selects the entry by its
            // position in the list, not by the entry's own id field.
            ind = UnityEngine.Random.Range(0, instance.effects[id].variants.Length);
        }

        var go = (GameObject)Instantiate(instance.effects[id].variants[ind], position, rotation);
        go.transform.parent = instance.transform;
        return go;
    }
}
