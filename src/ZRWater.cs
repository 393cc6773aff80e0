/*
 * A moving water volume. FixedUpdate moves its rigidbody between its start height and offset units
 * below that, at speed units per second. Trigger callbacks push rigidbodies inside it upward and
 * give them drag while they stay in the volume.
 */
using UnityEngine;

public class ZRWater : MonoBehaviour
{
    public float force = -1500f;
    public ForceMode mode;
    public float drag = 2f;
    public float minY = 0.25f;

    public float offset = 5f;
    public float speed = 1f;

    private float maxBorder;
    private float minBorder;
    private int dir = -1;

    private void Start()
    {
        maxBorder = transform.position.y;
        minBorder = maxBorder - offset;
        dir = -1; 
    }

    private void FixedUpdate()
    {
        Vector3 pos = transform.position;
        // With offset 5 and speed 1, the surface sinks from its start height to 5 units below in 5
        // s, then rises back. It is clamped at each border, where the direction flips.
        pos.y += dir * speed * Time.fixedDeltaTime;
        if(pos.y < minBorder)
        {
            pos.y = minBorder;
            dir = 1;
        }
        if(pos.y > maxBorder)
        {
            pos.y = maxBorder;
            dir = -1; 
        }
        GetComponent<Rigidbody>().MovePosition(pos);
    }

    private void OnTriggerStay(Collider coll)
    {
        if (coll.GetComponent<Rigidbody>() != null)
        {
            // rate is how far the water's top lies above the object's top, clamped to [minY, 1],
            // so anything at least 1 unit under gets the full push.
            float rate = Mathf.Clamp(GetComponent<Collider>().bounds.max.y - coll.bounds.max.y, minY, 1f);
            // Physics.gravity.y is negative and force defaults to negative, so the product points
            // up; with gravity -9.81, force -1500 and rate 1, that is about 14,715 along +Y each
            // step, in the chosen mode.
            coll.GetComponent<Rigidbody>().AddForce(Vector3.up * Physics.gravity.y * force * rate, mode);          
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.GetComponent<Rigidbody>() != null)
        {            
            coll.GetComponent<Rigidbody>().drag = drag;
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.GetComponent<Rigidbody>() != null)
        {
            // Leaving sets drag to 0 rather than back to its previous value.
            coll.GetComponent<Rigidbody>().drag = 0f;
        }
    }
}
