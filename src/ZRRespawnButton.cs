using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Respawn button enabled once the respawn countdown's value.percent falls to about 0.01, with the
/// bar mirroring the same percent.
/// </summary>
public class ZRRespawnButton : MonoBehaviour
{
	public Button btn;
    public Image bar;
    public ZRValue value;

    public void Init(ZRValue value)
    {
        this.value = value;
    }

    void Update()
    {
        if (btn == null)
        {
            return;
        }

        // Same as percent > 0.01: the timer counts down, and Respawn waits for it to run out.
        if (1 - value.percent < 0.99f)
        {
            if (btn.interactable)
            {
                btn.interactable = false;
            }
        }
        else
        {
            if (!btn.interactable)
            {
                btn.interactable = true;
            }
        }

        // Written only on change to avoid redrawing the canvas each frame.
        if (bar.fillAmount != value.percent)
        {
            bar.fillAmount = value.percent;
        }
    }
}
