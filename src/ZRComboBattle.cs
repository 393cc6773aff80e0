/*
 * Pops up a combo banner with an icon and a translated title, keeps it over a world position on
 * screen, and destroys it after the given number of seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRComboBattle : MonoBehaviour
{
    public Image icon;
    public Text title;

    public Vector3 position;

    public float time = 5;

    public static ZRComboBattle New(Sprite icon, string title, float time, Vector3 position)
    {
        GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("UI/UIComboBattle"));
        ZRComboBattle comboBattle = go.GetComponent<ZRComboBattle>();

        comboBattle.icon.sprite = icon;
        comboBattle.title.text = title.Translate();

        comboBattle.time = time;
        comboBattle.position = position;

        GameObject.Destroy(comboBattle.gameObject, time);

        return comboBattle;
    }

    void Update()
    {
        RectTransform tr = (RectTransform)transform;

        // Recomputed every frame so the banner follows the point as the battle camera moves.
        tr.anchoredPosition = position.ToGUI(ZRCamera.instance.mCamera);
    }
}
