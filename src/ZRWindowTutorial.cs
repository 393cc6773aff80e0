/*
 * Shows one tutorial stage: text, actor sprite, one button variant, and highlighted objects lifted
 * above the window. Refresh saves each highlight's parent and sibling index, then moves it under
 * the window's parent as the last child. Complete runs on any close while a stage is set and puts
 * them back. The close flag picks plain Show(true) or ShowWindow at the stage position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZRWindowTutorial : ZRWindow 
{
    public static ZRWindowTutorial instance;

    public Text text;
    public Image actor;
    public GameObject[] variants;

    public List<Transform> parents = new List<Transform>();
    public List<int> siblings = new List<int>();

    ZRTutorialStage stage;

    void Awake()
    {
        instance = this;
    }

    public static void Show(ZRTutorialStage stage, bool close)
    {
        // instance comes from Awake, so this static Show needs Awake to have run.
        instance.stage = stage;
        instance.Refresh(close);
    }

    private void Refresh(bool close)
    {
        if (stage == null) return;

        useDarkness = stage.useDarkness;

        text.text = ZRExtensions.Translate(stage.text);
        actor.sprite = stage.actor;

        for (int i = 0; i < variants.Length; i++)
        {
            // Only the variant at index stage.buttons stays active; an out-of-range value turns
            // all of them off.
            variants[i].SetActive(i == stage.buttons);
        }

        parents.Clear();
        siblings.Clear();

        for (int i = 0; i < stage.highlights.Count; i++)
        {
            Transform h = stage.highlights[i];

            parents.Add(h.transform.parent);
            // Saved entry i matches highlight i; Complete depends on that order.
            siblings.Add(h.transform.GetSiblingIndex());

            h.transform.SetParent(transform.parent);
            // childCount is past the last index, so the highlight becomes the last child and draws
            // on top.
            h.transform.SetSiblingIndex(transform.parent.childCount);
        }

        if(close)
        {
            Show(true);
        }
        else
        {
            ShowWindow(true, stage.position);
        }
    }

    public override void Show(bool value)
    {
        if(!value && stage != null)
        {
            // Restores highlights before the base class hides the window.
            Complete();
        }

        base.Show(value);
    }

    public override void ShowWindow(bool value, Vector3 localPosition)
    {
        if (!value && stage != null)
        {
            Complete();
        }

        base.ShowWindow(value, localPosition);
    }

    /// <summary>
    /// Needs the parents and siblings lists from the last Refresh, matched to the stage's
    /// highlights by index. Restored last first, so each sibling index is taken as it was saved.
    /// </summary>
    void Complete()
    {
           for (int i = stage.highlights.Count - 1; i >= 0; i--)
            {
                Transform h = stage.highlights[i];

                h.transform.SetParent(parents[i]);
                h.transform.SetSiblingIndex(siblings[i]);
            }
    }
}
