/*
 * A wheeled vehicle driven by physics each fixed step. CalculateAxis turns the input axis into
 * throttle and steering and drains fuel. CarMove limits speed and picks brake torque. BodyMove
 * steers the castor wheels, pushes the body with forces and torques, and then calls AntiRoll to
 * fight side tilt. When fuel reaches its minimum the car is handed to BeforeDeath instead of being
 * driven. A short coroutine reverses the push when the car is stuck against something.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZRCar : ZRVehicle
{
    public float bodyAngularForce = 2500;
    public float bodyForce = 1.3f;
    public Transform CoM;

    public ZRValue steerAngle = new ZRValue(40, 40);
    public float maxBrake = 150;

    public List<WheelCollider> drivingWheels = new List<WheelCollider>();
    public List<WheelCollider> castorWheels = new List<WheelCollider>();

    public float forwardForce = 1.1f;
    public Transform rayPoint;
    /// <summary>
    /// This field is not read by any of the methods shown here.
    /// </summary>
    public float g = 10;

    public float zAlignForce = 0.01f;
    /// <summary>
    /// Scratch values reused by AntiRoll on every fixed step.
    /// </summary>
    Vector3 euler;
    float z;

    private Vector3 zAxis = Vector3.back;
    /// <summary>
    /// Normally 1. BackRoutine sets it to -1 for a moment, which flips both the driving force and
    /// the castor steering.
    /// </summary>
    private float sign = 1;

    /// <summary>
    /// rayPoint falls back to the car's own transform. This is the origin of the stuck-detection
    /// ray.
    /// </summary>
    public override void Init()
    {
        if (rayPoint == null)
        {
            rayPoint = transform;
        }

        if (CoM != null)
        {
            rigidbody.centerOfMass = CoM.localPosition;
        }

        settings.Init();
    }

    void FixedUpdate()
    {
        if (destroyed) return;
        CalculateAxis();

        // An empty tank ends the car through commonSettings.BeforeDeath and skips movement for
        // this step.
        if (settings[ZRSetting.Fuel, false].minimum)
        {
            commonSettings.BeforeDeath(null, ZRDamageType.None, -1);
            return;
        }

        CarMove(axRes.x, axRes.y);
    }

    Vector3 vel;
    float magnitude;

    Vector2 axRes;

    private float accel;
    float steer;
    float angle;

    private void CalculateAxis()
    {
        accel = 0;
        steer = 0;

        Vector3 direction = new Vector3(axis.x, 0, axis.y);

        // Arcade mode treats the axis as throttle (y) and turn (x). The other mode treats the axis
        // as a desired world direction.
        if (controlMode == ZRControlMode.Arcade)
        {
            //реконансный вариант ))
            accel = Mathf.Clamp(axis.y, -1, 1);
            steer = Mathf.Clamp(axis.x, -1, 1);
        }
        else
        {
            // In this mode the throttle is the input length, which can exceed 1 on a diagonal.
            // Steering is the signed angle to the wanted direction divided by the steering limit,
            // then clamped. Example: 90° with a limit of 40 gives 2.25, which clamps to 1.
            accel = direction.magnitude;
            angle = ZRMath.AngleSigned(transform.forward, direction, Vector3.up);
            steer = Mathf.Clamp(angle / (float)steerAngle, -1, 1);
        }

        // Fuel drains by the step time only while throttle is positive. Coasting, and reverse in
        // Arcade mode, use no fuel.
        if (accel > 0f)
        {
            settings[ZRSetting.Fuel, false].current -= Time.deltaTime;
        }

        axRes.Set(accel, steer);
    }

    private void CarMove(float accel, float steer)
    {
        magnitude = rigidbody.velocity.magnitude;
        // The steering limit shrinks linearly with speed, from max at rest to min at the Speed
        // setting. Example: max 40, min 10, Speed 20 and a current speed of 10 gives 40-0.5*30 =
        // 25.
        steerAngle.current = steerAngle.max - magnitude / settings[ZRSetting.Speed, false].current *
                                    (steerAngle.max - steerAngle.min);

        float brakeCoof = 0;
        float accelCoof = 0;

        vel = transform.InverseTransformDirection(rigidbody.velocity);

        if (Mathf.Abs(accel) > 0)
        {
            // Above the Speed setting the wheels brake fully even while throttle is held.
            if (rigidbody.velocity.magnitude > settings[ZRSetting.Speed, false].current)
            {
                brakeCoof = maxBrake;
            }
            else
            {
                brakeCoof = 0;
            }
            // Moving faster than 0.1 along the car's forward axis, but against the throttle sign,
            // triple-brakes. This is what makes a reversal stop first.
            if (Mathf.Sign(vel.z) != Mathf.Sign(accel) && Mathf.Abs(vel.z) > 0.1f)
            {
                brakeCoof = maxBrake * 3f;
            }

            accelCoof = accel * settings[ZRSetting.Accelerate, false].current;
        }
        else
        {
            // With no throttle the car always brakes fully.
            brakeCoof = maxBrake;
        }

        BodyMove(brakeCoof, accelCoof, steer * (float)steerAngle);
    }

    private void BodyMove(float brakeC, float accelC, float steerAngle)
    {
        bool grounded = false;

        // The car counts as grounded if any driving wheel touches ground. Both the yaw torque and
        // the push need this.
        for (int i = 0; i < drivingWheels.Count; i++)
        {
            if (IsGrounded(drivingWheels[i]))
            {
                grounded = true;
            }
        }

        for (int i = 0; i < castorWheels.Count; i++)
        {
            castorWheels[i].steerAngle = sign * steerAngle;
        }

        if (grounded)
        {
            // Mathf.Sign(0) is 1, so the yaw torque is still applied at zero throttle. With
            // negative throttle the turn is mirrored, which matches reversing.
            rigidbody.AddTorque(0, steerAngle * Mathf.Sign(accelC) * bodyAngularForce * settings[ZRSetting.AngularSpeed, false].current, 0);
        }

        // The brake CarMove asks for, with or without throttle.
        float brake = brakeC;
        
        if (Mathf.Abs(accelC) > 0)
        {
            if (grounded)
            {
                if (rigidbody.velocity.magnitude < settings[ZRSetting.Speed, false].current)
                {
                    if (sign > 0)
                    {
                        RaycastHit hit;


                        // If the car is nearly stopped while pushing forward and a forward ray
                        // from rayPoint hits something within 5 units, it backs off for 0.5 s.
                        // While sign is -1 this check is skipped, so only one routine starts.
                        if (rigidbody.velocity.magnitude < 0.1f)
                        {
                            if (Physics.Raycast(rayPoint.position, transform.forward, out hit, 5))
                            {
                                StartCoroutine(BackRoutine(0.5f));
                            }

                        }
                    }
                    // Multiplying by mass makes the push give the same acceleration whatever the
                    // car weighs.
                    rigidbody.AddForce(transform.forward * sign * accelC * bodyForce * rigidbody.mass);
                }
            }
        }

        for (int i = 0; i < drivingWheels.Count; i++)
        {
            drivingWheels[i].brakeTorque = brake;
        }

        AntiRoll();
    }

    IEnumerator BackRoutine(float t)
    {
        sign = -1;

        yield return new WaitForSeconds(t);

        sign = 1;
    }

    /// <summary>
    /// Eulers come back as 0–360, so the tilt is folded into -180..180. Example: 350 becomes -10,
    /// which is inside the 10° dead zone. 30° gives an impulse scaled by 0.3 per unit of mass,
    /// about the local back axis.
    /// </summary>
    void AntiRoll()
    {
        euler = transform.eulerAngles;
        z = euler.z;

        if (z > 180)
        {
            z -= 360;
        }

        if (Mathf.Abs(z) > 10)
        {
            rigidbody.AddRelativeTorque(
                zAxis * zAlignForce * z * rigidbody.mass * settings[ZRSetting.AngularSpeed, false].current, ForceMode.Impulse);
        }
    }

    WheelHit hit;
    /// <summary>
    /// Only the bool result of GetGroundHit is used. The shared hit is overwritten on each call.
    /// </summary>
    private bool IsGrounded(WheelCollider coll)
    {
        return coll.GetGroundHit(out hit);
    }

    /// <summary>
    /// Fuel is refilled before the base respawn moves the car.
    /// </summary>
    public override void Respawn()
    {
        settings[ZRSetting.Fuel, false].Refresh();
        base.Respawn();
    }
}
