/*
 * Keeps a visual wheel mesh on the pose of its WheelCollider. Start finds the collider by matching
 * names among the parents if none is assigned, adds a buff point to the collider's object, and
 * attaches a particle effect. Update then copies the collider's world pose onto the mesh every
 * frame. ZRExploder turns this component off while a wheel is flying loose.
 */
using UnityEngine;

public class ZRWheel : MonoBehaviour
{

    public WheelCollider wheel;
    public Vector3 position;
    public Quaternion rotation;

    public Transform transform;
    ZRBuffPoint buffPoint;

    ParticleSystem eff;

    public int effect = 12;

    // Use this for initialization
    void Start ()
    {
        transform = GetComponent<Transform>();

        if (wheel == null)
        {
            // The collider must share the mesh object's name. If none matches, wheel stays null
            // and the next line throws.
            WheelCollider[] colls =GetComponentsInParent<WheelCollider>();

            for (int i = 0; i < colls.Length; i++)
            {
                if (colls[i].name == name)
                {
                    wheel = colls[i];
                    break;
                }
            }
        }

        buffPoint = wheel.gameObject.AddComponent<ZRBuffPoint>();
        // Only the first id decides the offset, so this buff point sits one unit below the wheel.
        buffPoint.buffIds.Add(0);
        buffPoint.buffIds.Add(4);
        buffPoint.Init();

        // Effect ids of 0 or below mean no effect. The particle system is parented to the collider
        // so it follows the wheel without being spun by it.
        if (effect > 0)
        {
            eff = ZREffects.Play(effect, -1, transform.position, transform.rotation).GetComponent<ParticleSystem>();
            eff.transform.SetParent(wheel.transform);
            eff.transform.localPosition = Vector3.zero;
        }
    }
	
	// Update is called once per frame
	void Update () {
        wheel.GetWorldPose(out position, out rotation);

        transform.position = position;
        transform.rotation = rotation;
    }
}
