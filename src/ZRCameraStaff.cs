/*
 * Spins the object about the world vertical axis from horizontal drags, by first touch or held
 * left mouse button, but only while the public flag is set.
 */
using UnityEngine;

public class ZRCameraStaff : MonoBehaviour {
    public bool enabled;
    public float speed = 5f;
	void Start () {
        Input.simulateMouseWithTouches = true;
	}
	
	void Update () {
        if (!enabled)
            return;

	    if (Input.touchCount > 0)
        {
            Debug.Log(Input.touchCount);
            // Pitch and roll are reset to zero every frame; yaw grows by drag amount times speed
            // times frame time.
            transform.eulerAngles = new Vector3(0f,
                transform.eulerAngles.y + Input.touches[0].deltaPosition.x * speed * Time.deltaTime, 0f);
        }
        if (Input.GetMouseButton(0))
        { 
            transform.eulerAngles = new Vector3(0f,
                transform.eulerAngles.y + Input.GetAxis("Mouse X") * speed * Time.deltaTime, 0f);

        }
    }
}
