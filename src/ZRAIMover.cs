/*
 * Drives an AI vehicle by raising OnAxisEvent with a normalized XZ steering axis toward either a
 * target vehicle or a fallback home transform. Start launches two coroutines, each on its own
 * random 0.5–2 second interval. GetTarget picks the destination and CanMove decides whether to
 * move. Update then re-sends the direction every frame while canMoving is true. The fields moveTo,
 * dist and position are shared between these steps, so no movement happens until a GetTarget tick
 * has set moveTo.
 */
using UnityEngine;
using System.Collections;


public class ZRAIMover : MonoBehaviour
{
    public ZRVehicle vehicle;
    public ZRVehicle target;
    public Transform place;
    public float minDistance = 0f; 
    public float vision = 50f;

    public event OnAxisHandler OnAxisEvent = (a) => { };

    private Transform moveTo;
    private float dist;
    private Vector3 position;
    private bool canMoving;

    private void Start()
    {       
        vehicle = GetComponent<ZRVehicle>();
        vehicle.Subscribe(false);

        // With no home point assigned, one is created as a sibling at the vehicle's spawn
        // position, so the bot has somewhere to return to when it has no target.
        if (place == null)
        {
            place = new GameObject(name + "_Place").transform;
            place.transform.SetParent(transform.parent);
            place.transform.position = vehicle.transform.position;                        
        }
        // Each coroutine gets its own random interval in 0.5–2 s, so polling across many bots
        // falls on different frames.
        StartCoroutine(GetTargetRoutine(UnityEngine.Random.Range(0.5f, 2f)));
        StartCoroutine(CanMoveRoutine(UnityEngine.Random.Range(0.5f, 2f)));
    }

    public void SetPlace(Transform transform)
    {
        place = transform; 
    }

    private IEnumerator GetTargetRoutine(float t)
    {
        WaitForSeconds wfs = new WaitForSeconds(t);
        while(true)
        {
            yield return wfs;
            GetTarget();               
        }        
    }

    private IEnumerator CanMoveRoutine(float t)
    {
        WaitForSeconds wfs = new WaitForSeconds(t);
        while (true)
        {
            yield return wfs;
            canMoving = CanMove();
        }
    }

    private void Update()
    {
        position = vehicle.transform.position;

        // The direction is recomputed every frame, though moveTo only changes on coroutine ticks.
        // Y is dropped, so a height difference never tilts the steering; e.g. diff (3, 7, 4) gives
        // axis (0.6, 0.8).
        if (canMoving)
        {
            Vector3 diff = moveTo.position - position;
            OnAxisEvent(new Vector2(diff.x, diff.z).normalized);
        }        
    }

    private void GetTarget()
    {
        // When target is still null, it is fetched from the controller, but moveTo stays on place
        // for this tick; the target is only followed from the next tick. dist uses the position
        // stored by the last Update.
        moveTo = place;
        if (target != null)
        {
            moveTo = target.transform; 
        }  
        else
        {
            target = ZRGameController.GetController();
        }
        dist = Vector3.Distance(position, moveTo.position);
        // A destroyed target, or one beyond vision (default 50 units), sends the bot back to its
        // home point.
        if (target.destroyed || dist > vision)
        {
            moveTo = place;
        }  
    }

    /// <summary>
    /// Stops within 5 units of home, or within minDistance of a target; with the default
    /// minDistance of 0 it never stops near a target. The zero axis sent here is what halts
    /// steering, because Update stops sending once this returns false.
    /// </summary>
    private bool CanMove()
    {
        if(moveTo == null)
        {
            return false;
        }
        dist = Vector3.Distance(position, moveTo.position);
        if (moveTo == place)
        {           
            if (dist < 5f)
            {
                OnAxisEvent(Vector2.zero); 
                return false;
            }
        }
        else if (dist < minDistance)
        {
            OnAxisEvent(Vector2.zero); 
            return false;
        }
        return true;
    }
}
