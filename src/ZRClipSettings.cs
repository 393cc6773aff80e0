/*
 * Serializable inspector data: a named clip entry with a 0–1 probability and a list of levels, and
 * a reference that groups audio clips under a name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ZRClipSettings
{
    public string name;

    [Range(0f, 1f)]
    public float probability = 1;  

    public List<ZRLevel> levels = new List<ZRLevel>();
}

[Serializable]
public class ZRClipReference
{
    public AudioClip[] clips;   
    public string name = "Song01";
}
