/*
 * Base for UI windows that close each other. Opening one raises ZRStaff.WindowOpened, and every
 * other open window, subscribed through Events, hides itself. It also shows a shared Darkness
 * backdrop, found once by name and cached statically, and reports each opening to ZRAnalytics.
 */
using UnityEngine;

public class ZRWindow : MonoBehaviour
{

    public static GameObject darknessStatic;

    public GameObject darkness;
    public bool fullScreen;
    public bool useDarkness = true;

    void OnWindowOpenedReaction(ZRWindow window)
    {
        if (window != this) Show(false);
    }

    void Events(bool value, bool send)
    {
        // The handler is removed first so that repeated opens never subscribe twice. The broadcast
        // is sent before the handler is added again, so this window's own handler is not attached
        // while it announces itself.
        ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;
        if (value)
        {
            if (send) ZRStaff.WindowOpened(this);
            ZRStaff.OnWindowOpenedEvent += OnWindowOpenedReaction;
        }
        else
        {
            ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;
        }
    }

    void Darkness()
    {
        if (darknessStatic == null) darknessStatic = GameObject.Find("Darkness");
        if (darkness == null) darkness = darknessStatic;
    }

    void ShowDarkness(bool value)
    {
        if (!useDarkness) return;
        if (darkness == null) return;
        darkness.gameObject.SetActive(value);
        // Zeroing the offsets stretches the backdrop to fill its parent, which needs it to have a
        // RectTransform.
        RectTransform rt = (RectTransform)darkness.transform;
        rt.offsetMax = Vector2.zero;
        rt.offsetMin = Vector2.zero;
    }

    public virtual void Show(bool value)
    {
        Events(value, true);
        ShowWindow(value, Vector3.zero);
    }

    public virtual void ShowWindow(bool value, Vector3 localPosition)
    {
        // Unity compares a destroyed object equal to null, so this returns for a destroyed window.
        if (gameObject == null) return;

        gameObject.SetActive(value);

        Darkness();
        ShowDarkness(value);
        if (value)
        {
            transform.localPosition = localPosition;
            // A full-screen window is stretched to its parent the same way as the backdrop.
            if (fullScreen)
            {
                ((RectTransform)transform).offsetMin = Vector3.zero;
                ((RectTransform)transform).offsetMax = Vector3.zero;
            }
            ZRAnalytics.SendWindow(name);
        }
    }

    /// <summary>
    /// The event is static, so the handler must be released when the window is destroyed or the
    /// scene changes.
    /// </summary>
    void OnDestroy()
    {
        ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;
    }

    void OnLevelWasLoaded(int id)
    {
        ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;
    }
}
