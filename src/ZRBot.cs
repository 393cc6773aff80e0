/*
 * Moves a bot with physics: each FixedUpdate it turns toward the current axis input and pushes
 * along its own forward by the Speed setting plus a constant downward term. It does nothing while
 * destroyed or while the axis is zero.
 */
using UnityEngine;

public class ZRBot : ZRVehicle
{
    public float gravity = 10f;
    public float angularSpeed = 100f;
    private Vector3 g;

    private void Start()
    {
        g = Vector3.down * gravity; 
    }

    private void FixedUpdate()
    {
        if(destroyed)
        {
            return;
        }

        if(axis == Vector2.zero)
        {
            return; 
        }

        Vector3 inputDirection = new Vector3(axis.x, 0, axis.y);
        Vector3 forward = transform.forward;

        // Torque about Y equals the signed angle between facing and input direction, so the turn
        // grows with the angle error.
        GetComponent<Rigidbody>().AddTorque(0f, ZRMath.AngleSigned(forward, inputDirection, Vector3.up), 0f, ForceMode.VelocityChange); 
        // The gravity vector is added into the same velocity change on every physics step while
        // there is input.
        GetComponent<Rigidbody>().AddForce(forward * settings[ZRSetting.Speed, false].current + g, ForceMode.VelocityChange);
    }

    public override void Death()
    {
        base.Death(); 
    }

    public override void Init()
    {
    }

    public override void Respawn()
    {
        base.Respawn(); 
    }
}
