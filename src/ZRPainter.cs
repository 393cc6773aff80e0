/*
 * Applies up to three saved paint colors to a vehicle's material through the _Color1 to _Color3
 * shader properties. Awake gives the target its own material copy, Start loads the installed
 * colors for vehicle id from ZRStaff and sets loaded, and SetColor or SetColors repaint the
 * material.
 */
using UnityEngine;

public class ZRPainter : MonoBehaviour
{
    public int id;
    public GameObject target;
    public Material mat;
    public bool loaded;

    public int[] colors = new int[3];

    void Awake()
    {
        // A copy is assigned so that painting this object leaves other renderers that share the
        // material unchanged.
        mat = Instantiate(target.GetComponent<Renderer>().material);
        target.GetComponent<Renderer>().material = mat;
    }

    void Start()
    {
        Load();
        loaded = true;
    }

    public void Load()
    {
        for (int i = 0; i < colors.Length; i++)
        {
            // Slots beyond the vehicle's color list reuse its last entry: with two entries, slot 2
            // takes entry 1.
            colors[i] = ZRStaff.instance.vehicles[id].colors[Mathf.Min(i, ZRStaff.instance.vehicles[id].colors.Count - 1)].installed;
        }
        Refresh();
    }

    public void SetColor(int slot, int color)
    {
        colors[slot] = color;
        Refresh();
    }

    public void SetColors(int[] colors)
    {
        this.colors = colors;
        Refresh();
    }

    public void Refresh()
    {
        // Stops at the array's length, so a shorter array leaves the remaining shader colors as
        // they were.
        if (colors.Length == 0) return;
        mat.SetColor("_Color1", ZRStaff.GetColorById(colors[0]).color);
        if (colors.Length == 1) return;
        mat.SetColor("_Color2", ZRStaff.GetColorById(colors[1]).color);
        if (colors.Length == 2) return;
        mat.SetColor("_Color3", ZRStaff.GetColorById(colors[2]).color);
    }

}
