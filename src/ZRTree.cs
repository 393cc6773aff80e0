/*
 * While a tree is selected in the editor, it snaps to the first surface within 10 units below it,
 * or above it if nothing is below.
 */
using UnityEngine;

public class ZRTree : MonoBehaviour
{
    void Start()
    {
	
    }
	
    void Update()
    {
	
    }

    /// <summary>
    /// This runs every time the selected object's gizmos are drawn, so the snap repeats while the
    /// tree stays selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 10))
        {
            transform.position = hit.point;
        }
        else if (Physics.Raycast(transform.position, Vector3.up, out hit, 10))
        {
            transform.position = hit.point;
        }
    }
}
