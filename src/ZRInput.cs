/*
 * Polls axes and buttons every frame and rebroadcasts them as static events: movement as one
 * Vector2, and each configured action as Down while it is held and Up on release. For each axis,
 * whichever of Unity's input and the ETCInput value has the larger magnitude wins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ZRInput : MonoBehaviour 
{
    Vector2 axis;
    public static event OnAxisHandler OnAxisEvent = delegate(Vector2 a) { return; };
    public static event OnActionHandler OnActionEvent = delegate(ZRAction a, ZRActionMode b) { return; };

    public ZRAction[] actions = { ZRAction.Shoot, ZRAction.Alternative, ZRAction.Ability };

    List<string> actionsNames = new List<string>();

    void Awake()
    {
        // Button names come from the enum names, so the input manager must define a button named
        // after each action.
        for (int i = 0; i < actions.Length; i++)
        {
            actionsNames.Add(actions[i].ToString());
        }

        Subscribe();
    }

    void OnDestroy()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
    }

    void UnSubscribe()
    {
    }

    bool fromJoy;

    void OnGetJoysticksEnd()
    {
        fromJoy = false;
        axis = Vector3.zero;
    }

    void OnGetJoysticks()
    {
        fromJoy = true;
    }

    void Update()
    {
        Axis();
        Actions();
    }

    float x, y;
    float tmp;
    void Axis()
    {
        x = Input.GetAxis("Horizontal");
        tmp = ETCInput.GetAxis("Horizontal");

        // The larger magnitude wins. A key at -1 beats a joystick at 0.4, while a keyboard 0 lets
        // the joystick's 0.4 through.
        if (Mathf.Abs(tmp) > Mathf.Abs(x))
        {
            x = tmp;
        }

        y = Input.GetAxis("Vertical");
        tmp = ETCInput.GetAxis("Vertical");

        if (Mathf.Abs(tmp) > Mathf.Abs(y))
        {
            y = tmp;
        }

        axis.Set(x, y);

        OnAxisEvent(axis);
    }


    void Actions()
    {
        for (int i = 0; i < actionsNames.Count; i++)
        {
            // Down is raised on every frame the button is held, not only on the first press.
            if (Input.GetButton(actionsNames[i]))
            {
                Action(actions[i]);
            }

            if (Input.GetButtonUp(actionsNames[i]))
            {
                Action(actions[i], ZRActionMode.Up);
            }
        }
    }

    public static void Action(ZRAction action, ZRActionMode mode = ZRActionMode.Down)
    {
        OnActionEvent(action, mode);
    }

    IEnumerator ActionFixedUpdate()
    {
        yield return new WaitForFixedUpdate();
    }
}
