/*
 * Shows a level as a row of child toggles and switches on the first level of them, so a level of 3
 * among 5 toggles lights the first three. SetLevel with no argument fills them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRLevelGroup : MonoBehaviour
{
    public Toggle[] toggles;
    public int level;
    public int maxLevel;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        toggles = GetComponentsInChildren<Toggle>();

        maxLevel = toggles.Length;

        SetLevel(level);
    }

    public void SetLevel()
    {
        SetLevel(maxLevel);
    }

    public void SetLevel(int level)
    {
        this.level = level;

        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = i < level;
        }
    }
}
