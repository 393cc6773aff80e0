// Stand-in for Easy Touch Controls (ETCInput): plain stand-in (device); GetAxis returns what the host set, 0 by default.
using System.Collections.Generic;

public static class ETCInput
{
    static Dictionary<string, float> axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName)
    {
        float v;
        return axes.TryGetValue(axisName, out v) ? v : 0f;
    }

    // Host side.
    public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
}
