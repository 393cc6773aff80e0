/*
 * Attaches a visual effect to a vehicle and switches it on and off, while carrying the stat
 * settings and timing the buff applies. Begin gathers anchor transforms and calls Play(true).
 * Play(true) uses Init to spawn one effect per anchor if none exist yet, then shows them. End only
 * hides the effects, so a later Play(true) reuses the same objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ZRBuff
{

    public int id;

    public ZRBuffType type;

    public string name = "Buff01";

    public int effectId = -1;

    public ZRSettings settings = new ZRSettings();

    public float duration = 10f;

    public float step = 0.5f;

    /// <summary>
    /// Filled by Begin. effects holds one spawned object per anchor, in the same order.
    /// </summary>
    private List<Transform> points = new List<Transform>();
    private List<GameObject> effects = new List<GameObject>();

    /// <summary>
    /// The copy starts with empty anchor and effect lists, so it needs Begin before it shows
    /// anything.
    /// </summary>
    public ZRBuff Clone()
    {
        return new ZRBuff
        {
            name = this.name,
            id = this.id,
            effectId = this.effectId,
            type = this.type,
            settings = this.settings,
            duration = this.duration,
            step = this.step
        };
    }

    public void Begin(ZRCommonSettings obj)
    {
        // Only points whose buffIds list this buff's id are used. If none match, the object's own
        // transform is the single anchor.
        ZRBuffPoint[] buffPoints = obj.GetComponentsInChildren<ZRBuffPoint>();
        for (int i = 0; i < buffPoints.Length; i++)
        {
            if (!buffPoints[i].buffIds.Contains(this.id))
            {
                continue;
            }
            this.points.Add(buffPoints[i].transform);
        }
        if (this.points.Count == 0)
        {
            this.points.Add(obj.transform);
        }
        this.Play(true);
    }

    private void Init()
    {
        // Effects are spawned once, and later calls keep the existing objects.
        if (this.effects.Count != 0)
        {
            return;
        }
        this.effects.Clear();
        for (int i = 0; i < this.points.Count; i++)
        {
            Transform point = this.points[i];
            GameObject effect = ZREffects.Play(this.effectId, -1, point.position, point.rotation);
            effect.transform.parent = point;
            effect.transform.localRotation = Quaternion.identity;
            // Each anchor needs at least one child, whose local position sets where the effect
            // sits.
            effect.transform.localPosition = point.GetChild(0).localPosition;
            this.effects.Add(effect);
        }
    }

    public void Play(bool play)
    {
        if (play)
        {
            this.Init();
        }
        for (int i = 0; i < this.effects.Count; i++)
        {
            this.effects[i].gameObject.SetActive(play);
        }
    }

    public void End()
    {
        this.Play(false);
    }
}
