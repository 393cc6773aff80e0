/*
 * Blows loose parts off a vehicle and later puts them back. Start records each part's original
 * parent and local pose in a hidden "_Place" object. Explode detaches a random subset, gives each
 * part a rigidbody and pushes it away, then kicks the main body. Restore strips the rigidbodies,
 * disables the colliders, and copies each part back onto its recorded place. Start must run before
 * Restore, because Restore looks parts up in that record.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZRExploder : MonoBehaviour
{
    public Rigidbody rigidbody;

    public List<GameObject> explodableObjects = new List<GameObject>();
    public int effect = -1;

    public float bodyForce = 500;

    public float force = 1500;
    public float radius = 10;

    [Tooltip("Шанс отрывания объектов")] [Range(0, 1)]
    public float explosionChance = 0.3f;

    private Dictionary<GameObject, Transform> explodablePlaces = new Dictionary<GameObject, Transform>();

    // Use this for initialization
    void Start ()
    {
        rigidbody = GetComponent<Rigidbody>();

        // With no parts assigned, every child BoxCollider (inactive ones included) that has a
        // Renderer on the same object becomes a part.
        if (explodableObjects.Count == 0)
        {
            BoxCollider[] boxes = GetComponentsInChildren<BoxCollider>(true);

            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxes[i].GetComponent<Renderer>() != null)
                {
                    explodableObjects.Add(boxes[i].gameObject);
                }
            }
        }

        for (int i = 0; i < explodableObjects.Count; i++)
        {
            // A part listed twice gets only one recorded place.
            if (!explodablePlaces.ContainsKey(explodableObjects[i]))
            {
                GameObject g = new GameObject();
                GameObject current = explodableObjects[i];
                g.name = current.name + "_Place";
                SetPosition(g.transform, current.transform);

                explodablePlaces.Add(current, g.transform);
            }
        }
    }

    /// <summary>
    /// Copies parent and local pose from source to target. When target is a part being restored,
    /// its ZRWheel is switched back on so it follows its wheel collider again.
    /// </summary>
    private void SetPosition(Transform target, Transform source)
    {
        target.parent = source.parent;
        target.localPosition = source.localPosition;
        target.localEulerAngles = source.localEulerAngles;
        target.localScale = source.localScale;

        if (target.GetComponent<ZRWheel>() != null)
        {
            target.GetComponent<ZRWheel>().enabled = true;
        }
    }

    public void Explode()
    {
        for (int i = 0; i < explodableObjects.Count; i++)
        {
            // Each part has an independent explosionChance of flying off. With 0.3 and ten parts,
            // about three leave on average.
            if (Random.Range(0f, 1f) > explosionChance) continue;

            GameObject current = explodableObjects[i];
            Rigidbody rib = current.GetComponent<Rigidbody>();

            // Parts without a rigidbody get one with a mass of 250. The force below is multiplied
            // by mass, so every part gets a similar speed.
            if (rib == null)
            {
                rib = current.AddComponent<Rigidbody>();
                rib.mass = 250;
            }

            rib.WakeUp();
            // Each part needs a Collider here, or this line throws. Parts found automatically in
            // Start always have one.
            current.GetComponent<Collider>().enabled = true;
            current.transform.parent = null;

            // The wheel script is stopped so it no longer snaps the flying part back to the wheel
            // pose.
            if (current.GetComponent<ZRWheel>() != null)
            {
                current.GetComponent<ZRWheel>().enabled = false;
            }

            Vector3 pos = Random.insideUnitSphere * 3;
            rib.AddExplosionForce(force*rib.mass, transform.position+pos, radius);
        }

        Vector3 bodyOffset = Random.insideUnitSphere*3;
        // The last argument lifts the explosion point 5 units, which tips the body upward as well
        // as away.
        rigidbody.AddExplosionForce(bodyForce * rigidbody.mass, transform.position+bodyOffset, radius, 5);
    }

    public void Restore()
    {
        // All parts are reset, not only those that flew off. Destroy removes the rigidbodies at
        // the end of the frame.
        for (int i = 0; i < explodableObjects.Count; i++)
        {
            GameObject current = explodableObjects[i];
            Rigidbody rib = current.GetComponent<Rigidbody>();

            if (rib != null)
            {
                Destroy(rib);
            }

            current.GetComponent<Collider>().enabled = false;
            SetPosition(current.transform, explodablePlaces[current]);
        }
    }
}
