/*
 * One voting option: when its toggle is on and its id is valid, Choose passes that id to
 * ZRWindowVoting. Start takes the toggle from the same object when none is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRUIVoteVariant : MonoBehaviour
{
    public      int             id      = -1;
    public      Toggle          toggle;
    public      Image           icon;
    public      Text            title;

    private     void            Start   ()
    {
        if (toggle == null) { toggle = GetComponent<Toggle>(); }
    }

    public      void            Choose  ()
    {
        // With the default id of -1, nothing is sent.
        if (id < 0)             { return; }
        if (toggle == null)     { return; }
        if (!toggle.isOn)   { return; }
        ZRWindowVoting.ChooseVariant(id);
    }
}
