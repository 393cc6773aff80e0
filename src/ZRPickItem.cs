/*
 * Base for collectible pickups: a trigger contact with a vehicle that is not destroyed calls the
 * subclass's GetIt and plays an optional effect.
 */
using UnityEngine;

public abstract class ZRPickItem : MonoBehaviour
{
    public int effect = -1;
    public bool gotten;

    public virtual void Start()
    {
        // A trigger sphere is added only when no collider exists and the item has not been taken.
        if (GetComponent<Collider>() == null && !gotten) gameObject.AddComponent<SphereCollider>().isTrigger = true;
    }

    public abstract void GetIt(ZRVehicle vehicle);

    private void OnTriggerEnter(Collider coll)
    {
        // This handler never sets gotten itself.
        if (gotten) return;
        ZRVehicle veh = coll.GetComponent<ZRVehicle>();
        if (veh != null && !veh.destroyed)
        {
            GetIt(veh);
            // An effect of -1 means no effect is played.
            if (effect != -1) ZREffects.Play(effect, -1, transform.position, transform.rotation);
        }
    }
}
