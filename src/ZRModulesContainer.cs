/*
 * A registry that maps module ids to prefabs in Awake and creates a fresh copy on request. A
 * duplicate id makes Awake throw, and an unknown id makes the getters throw KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRModulesContainer : MonoBehaviour {
	public static ZRModulesContainer instance;

	public List<ZRSyncItem> modules = new List<ZRSyncItem> ();

	public Dictionary<int, GameObject> modulesDict = new Dictionary<int, GameObject>();

	void Awake() {
		instance = this;

		for (int i = 0; i < modules.Count; i++) {
			modulesDict.Add (modules [i].id, modules [i].prefab);
		}
	}

	public static ZRModule GetModule(int id) {

		GameObject obj = Instantiate (instance.modulesDict [id]);

		return obj.GetComponent<ZRModule> ();
	}

	public static GameObject GetItem(int id) {
			
		return Instantiate (instance.modulesDict [id]);
	}
}

/// <summary>
/// An inspector entry that pairs an id with its prefab.
/// </summary>
[System.Serializable]
public class ZRSyncItem {

	public int id;
	public GameObject prefab;
	public string name = "Module";
}
