/*
 * MonoBehaviour whose Start and Update are both empty, so it does nothing at runtime.
 */
using UnityEngine;

public class ZRVehicleButton : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
