/*
 * Keeps one visible model per category (vehicle, weapon, ability), chosen by child name. Awake
 * registers and hides every direct child as a vehicle and starts each category with no current
 * model. SetModel hides the category's current model, then shows the named one. For a vehicle it
 * also rebuilds the weapon and ability lookups from that vehicle's Slots and Abilities children.
 * Weapon and ability names therefore resolve only after a vehicle has been set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZRModelDispatcher : MonoBehaviour {
    public static ZRModelDispatcher instance;
    public Dictionary<string, Transform> models = new Dictionary<string, Transform>();
    public Dictionary<string, Transform> weapons = new Dictionary<string, Transform>();
    public Dictionary<string, Transform> abilities = new Dictionary<string,Transform>();

    public Dictionary<ZRModelType, Transform> current = new Dictionary<ZRModelType, Transform>();

    void Awake()
    {
        instance = this;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // On a repeated child name the first child is kept; later ones are still hidden but
            // cannot be reached by name.
            if(!models.ContainsKey(child.name))
                models.Add(child.name, child);
            child.gameObject.SetActive(false);
        }

        current.Add(ZRModelType.Vehicle, null);
        current.Add(ZRModelType.Weapon, null);
        current.Add(ZRModelType.Ability, null);
    }
	
	void Start () {
	
	}

    public static void SetModel(string name, ZRModelType type)
    {
        Dictionary<string, Transform> dict = new Dictionary<string, Transform>();
        switch (type)
        {
            case ZRModelType.Ability:
                dict = instance.abilities;
                break;
            case ZRModelType.Vehicle:
                dict = instance.models;
                break;
            case ZRModelType.Weapon:
                dict = instance.weapons;
                break;
            default:
                break;
        }

        // The old model is hidden even if the new name is not found, which leaves the category
        // empty.
        if (instance.current[type] != null)
        {
            instance.current[type].gameObject.SetActive(false);
            instance.current[type] = null;
        }

        if (!dict.ContainsKey(name))
        {
            Debug.Log("Not set a model " + name);
            return;
        }

        dict[name].gameObject.SetActive(true);
        instance.current[type] = dict[name];

        if (type == ZRModelType.Vehicle)
        {
            Transform slots = dict[name].FindChild("Slots");
            // Clearing first drops the previous vehicle's entries, so later weapon and ability
            // lookups match only the vehicle now shown.
            instance.weapons.Clear();
            for (int i = 0; i < slots.childCount; i++)
            {
                Transform child = slots.GetChild(i);
                if (!instance.weapons.ContainsKey(child.name))
                    instance.weapons.Add(child.name, child);
                // Slot and ability children start hidden until chosen through SetModel with the
                // matching type.
                child.gameObject.SetActive(false);
            }

            Transform abilities = dict[name].FindChild("Abilities");
            instance.abilities.Clear();
            for (int i = 0; i < abilities.childCount; i++)
            {
                Transform child = abilities.GetChild(i);
                if (!instance.abilities.ContainsKey(child.name))
                    instance.abilities.Add(child.name, child);
                child.gameObject.SetActive(false);
            }
        }
    }
}
