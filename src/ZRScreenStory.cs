/*
 * Shows a full-screen story card for the current task and closes it on a touch or a click. Show
 * fills the card from a task and disarms input. Outside the hangar and loader scenes, Start shows
 * the current task and arms the card. OnLevelWasLoaded rearms the card outside those scenes and
 * closes it inside them. Once the card is armed, Update closes it, and Close starts the game load
 * unless the scene is the hangar or the loader.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRScreenStory : MonoBehaviour
{
    public static ZRScreenStory instance;

    public Text title;
    public Text part;

    public Text text;

    public Text hint;

    public Image image;

    public Image actor;

    public Text actorName;

    bool loaded;

    void Start()
    {
        instance = this;

        // Touches also raise mouse events, so the mouse check in Update sees them too.
        Input.simulateMouseWithTouches = true;

        if (Application.loadedLevelName != "lev_Hangar" && Application.loadedLevelName != "lev_Loader" && ZRStaff.instance != null)
        {
            ZRTask task = ZRStaff.GetTask();
            Show(task);

            loaded = true;
            hint.gameObject.SetActive(true);
        }
    }

    void OnLevelWasLoaded(int id)
    {
        instance = this;

        if (Application.loadedLevelName != "lev_Hangar" && Application.loadedLevelName != "lev_Loader")
        {
            loaded = true;
            hint.gameObject.SetActive(true);
        }
        else
        {
            Close();
        }
    }

    public static void Show(ZRTask task)
    {
        // Tournament tasks hide the actor portrait and name.
        instance.actor.gameObject.SetActive(task.type != ZRTaskType.Tournament);
        instance.actorName.gameObject.SetActive(task.type != ZRTaskType.Tournament);

        Show(task.screen, task.name, task.part, task.text, task.actor, task.actorIcon);
    }

    public static void Show(Sprite sprite, string title, string part, string text, string actor, Sprite actorIcon)
    {
        // The card stays disarmed until Start or a level load rearms it, so input alone cannot
        // close it before then.
        instance.loaded = false;
        instance.hint.gameObject.SetActive(false);

        instance.hint.text = instance.hint.text.Translate();

        instance.image.sprite = sprite;
        instance.title.text = title.Translate();
        instance.part.text = part.Translate();
        instance.text.text = text.Translate();
        instance.actor.sprite = actorIcon;
        instance.actorName.text = actor.Translate();
        instance.gameObject.SetActive(true);

        RectTransform tr = (RectTransform)instance.transform;
        tr.anchoredPosition = Vector3.zero;
        // Zero offsets make the rect match its anchors.
        tr.offsetMin = Vector2.zero;
        tr.offsetMax = Vector2.zero;
    }

    void Update()
    {
        if (!loaded)
        {
            return;
        }

        // A tournament task closes the card at once, without waiting for input.
        if (ZRStaff.GetTask().type == ZRTaskType.Tournament)
        {
            Close();
        }
        else if (Input.touchCount > 0)
        {
            Close();
        }
        else if (Input.GetMouseButton(0))
        {
            Close();
        }
    }

    public void Close()
    {
        loaded = false;

        if (Application.loadedLevelName != "lev_Hangar" && Application.loadedLevelName != "lev_Loader")
        {
            ZRGameController.Load();
        }

        gameObject.SetActive(false);
    }
}
