/*
 * Groups a set of prefabs under one name.
 */
using System;
using UnityEngine;

[Serializable]
public class ZRReference
{
    public string name = "Entity1";

    public GameObject[] prefabs;
    public ZRReference()
    {
    }
}
