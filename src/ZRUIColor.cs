/*
 * Drives one color picker slot. Set installs the allowed color ids and finds the current one, and
 * Change steps through the list with wraparound. Each valid Refresh paints the swatch from ZRStaff
 * and makes the paint window recompute the cost.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZRUIColor : MonoBehaviour
{
    public  int             slot;
    public  Image           colorImage;
    public  List<int>       ids     = new List<int>();
    public  int             index;
    /// <summary>
    /// Returns 0 when index is past the end of ids.
    /// </summary>
    public  int             id      { get { return (index > ids.Count - 1) ? 0 : ids[index]; } }

    public void Set(List<int> ids, int current)
    {
        this.ids    = ids;
        // IndexOf gives -1 when current is not in the list, and Refresh then returns without
        // painting.
        index       = ids.IndexOf(current);
        Refresh();
    }

    public int GetCost()
    {
        return ZRStaff.GetColorById(id).cost;
    }

    private void Refresh()
    {
        if (index > ids.Count - 1)  { return; }
        if (index < 0)              { return; }

        colorImage.color    = ZRStaff.GetColorById(ids[index]).color;
        ZRWindowPaint.instance.CalculateCost();
    }

    public void Change(int dir)
    {
        index               += dir;
        // The index wraps around: with three ids, 2 plus 1 becomes 0, and 0 minus 1 becomes 2.
        if (index           > ids.Count - 1)    { index = 0; };
        if (index           < 0)                { index = ids.Count - 1; }
        Refresh();
    }
}
