/*
 * Runs tutorial stages one at a time. Awake indexes by id only the stages whose Tutorial_<id>
 * preference is still 0. Check begins a stage when none is running, the stage is pending, and its
 * prevId stage is no longer pending. End hides the window, drops the stage if it can complete, and
 * then tries the stage's nextId.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRTutorialSystem : MonoBehaviour
{
    public static ZRTutorialSystem instance;

    public bool begun;

    public List<ZRTutorialStage> tutorials = new List<ZRTutorialStage>();
    public Dictionary<int, ZRTutorialStage> tutorialsById = new Dictionary<int, ZRTutorialStage>();

    void Awake()
    {
        instance = this;

        for (int i = 0; i < instance.tutorials.Count; i++)
        {
            if (PlayerPrefs.GetInt("Tutorial_" + instance.tutorials[i].id, 0) == 0)
            {
                // Duplicate ids among pending stages make Add throw.
                tutorialsById.Add(instance.tutorials[i].id, instance.tutorials[i]);
            }
        }
    }

    public static bool Check(int id = 0)
    {
        if (instance.begun)
        {
            return false;
        }

        if (!instance.tutorialsById.ContainsKey(id))
        {
            return false;
        }

        // A stage waits while its predecessor is still pending; a prevId with no entry never
        // blocks it.
        if (instance.tutorialsById.ContainsKey(instance.tutorialsById[id].prevId))
        {
            return false;
        }

        instance.tutorialsById[id].Begin();
        instance.begun = true;
        return true;
    }

    public static void End(ZRTutorialStage stage)
    {
        ZRWindowTutorial.instance.Show(false);
        instance.begun = false;

        if (stage.canComplete)
        {
            instance.tutorialsById.Remove(stage.id);
        }

        Check(stage.nextId);
    }

    public static bool IsPending(int id)
    {
        return instance.tutorialsById.ContainsKey(id);
    }
}
