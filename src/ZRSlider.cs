/*
 * Each OnDrag call moves the object by the current drag, masked per axis and scaled by
 * sliderSpeed.
 */
using UnityEngine;

public class ZRSlider : MonoBehaviour {
    public float sliderSpeed = 2;
    public Vector2 axis = new Vector2(0,1);
	
    public void OnDrag()
    {
        Vector2 delta = Vector2.zero;
        // The first touch's pixel delta wins; without touches the mouse axes are used.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            delta = touch.deltaPosition;
        }
        else
        {
            delta = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
        }

        // With the default axis (0,1), horizontal motion is dropped and the object moves only
        // vertically.
        delta.x *= axis.x;
        delta.y *= axis.y;

        if (delta.magnitude > 0)
        {
            Vector2 pos = transform.position;
            pos += delta * sliderSpeed;
            transform.position = pos;
        }
    }
}
