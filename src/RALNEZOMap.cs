using System;
using UnityEngine;

/// <summary>
/// A battle map: name is the scene loaded for it.
/// </summary>
[Serializable]
public class RALNEZOMap
{
    public int id;

    public string name = string.Empty;
}
