/*
 * Moves the camera rig to its target's world position every frame, and keeps a static instance so
 * other code can switch the followed target through SetTarget.
 */
using UnityEngine;

public class ZRCamera : MonoBehaviour 
{
    public static ZRCamera instance;

    public Transform target;

    public Camera mCamera;

    void Awake() 
    {
        instance = this;
      
        // It subscribes in Awake and unsubscribes in OnDestroy, so a destroyed camera is not left
        // attached to the static input event.
        ZRInput.OnActionEvent += OnActionReaction;
        mCamera = GetComponentInChildren<Camera>();
    }

    void OnDestroy()
    {
        ZRInput.OnActionEvent -= OnActionReaction;
    }

    public void OnActionReaction(ZRAction action, ZRActionMode mode)
    {
        if (mode != ZRActionMode.Up)
        {
            return;
        }

        if (action != ZRAction.Shoot)
        {
            return;
        }
    }

    void Update()
    {
        if (target == null)
        {
            return;
        }

        transform.position = target.transform.position;
    }

    public static void SetTarget(Transform target)
    {
        instance.target = target;
    }
}
