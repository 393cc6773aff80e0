/*
 * Keeps a scene-wide list of buff templates and hands out a copy of one by its list index, through
 * a static instance set in Start.
 */
using UnityEngine;
using System;

public class ZRBuffController : MonoBehaviour 
{
    public static ZRBuffController instance;

    public System.Collections.Generic.List<ZRBuff> buffs = new System.Collections.Generic.List<ZRBuff>();

    void Start()
    {
        instance = this;
    }

    public static ZRBuff GetById(Int32 id)
    {
        return instance.buffs[id].Clone();
    }
}
