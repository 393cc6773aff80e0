/*
 * Window subclass with empty Start and Update; all behaviour comes from ZRWindow.
 */
using UnityEngine;

public class ZRWindowSettings : ZRWindow 
{
	void Start () {
	
	}
	
	void Update () {
	
	}
}
