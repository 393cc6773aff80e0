using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows damage on the vehicle: each renderer's colour goes from its own colour at full HP to
/// damaged at none. Line renderers (aim lines) are left alone.
/// </summary>
public class RALNEZOMaterialsController : MonoBehaviour
{
    public Color damaged = new Color(0.25f, 0.25f, 0.25f, 1f);

    // Each material's colour as first seen; a material swapped in later gets its own entry on the next call.
    private Dictionary<Material, Color> colors = new Dictionary<Material, Color>();

    public void Refresh(float percent)
    {
        percent = Mathf.Clamp(percent, 0f, 1f);
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] is LineRenderer) continue;
            Material material = renderers[i].material;
            if (!colors.ContainsKey(material)) colors.Add(material, material.color);
            Color color = colors[material];
            material.color = new Color(
                damaged.r + (color.r - damaged.r) * percent,
                damaged.g + (color.g - damaged.g) * percent,
                damaged.b + (color.b - damaged.b) * percent,
                color.a);
        }
    }
}
