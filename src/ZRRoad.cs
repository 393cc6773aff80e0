/*
 * Drapes a road mesh onto the terrain at start. Each vertex is raycast down from its world
 * position, moved to the first hit on an object named Terrain, lifted by height, and then
 * converted back to local space.
 */
using UnityEngine;

public class ZRRoad : MonoBehaviour
{
    public float height = 0.05f;

    void Start()
    {
        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf != null)
        {
            Vector3[] vrts = new Vector3[mf.mesh.vertexCount];
            for (int i = 0; i < vrts.Length; i++)
            {
                vrts[i] = mf.mesh.vertices[i];
                // Each cast reaches 50 units. The upward cast is tried only when the downward one
                // hit nothing at all; if it hit only other colliders, the vertex stays where it
                // was.
                RaycastHit[] hits = Physics.RaycastAll(transform.TransformPoint(vrts[i]), Vector3.down, 50);
                for (int j = 0; j < hits.Length; j++)
                {
                    if (hits[j].collider.gameObject.name == "Terrain")
                    {
                        vrts[i] = transform.InverseTransformPoint(hits[j].point + Vector3.up * height);
                        break;
                    }
                }
                if (hits.Length == 0)
                {
                    hits = Physics.RaycastAll(transform.TransformPoint(vrts[i]), Vector3.up, 50);
                    for (int j = 0; j < hits.Length; j++)
                    {
                        if (hits[j].collider.gameObject.name == "Terrain")
                        {
                            vrts[i] = transform.InverseTransformPoint(hits[j].point + Vector3.up * height);
                            break;
                        }
                    }
                }
            }
            // The vertices are written back once, after all of them are placed.
            mf.mesh.vertices = vrts;
        }
    }
	
    void Update()
    {
	
    }
}
