/*
 * An empty MonoBehaviour: its Start and Update callbacks have no body, so attaching it changes
 * nothing in the scene.
 */
using UnityEngine;

public class ZRAds : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

}
