/*
 * Plays the legacy Animation under the vehicle: a run clip on layer 1 whose speed and weight
 * follow the rigidbody's speed, an optional idle on layer 0 beneath it, and a death clip on layer
 * 2 started by the vehicle's Death state event. Walk updates stop once the vehicle is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRAnimation : MonoBehaviour
{
    public float walkFactor = 0.1f;
    public List<string> walks = new List<string>();
    public string run = "run";    
    public string death = "death_1";
    public string idle = "idle_1";

    public ZRVehicle vehicle;

    private Animation animation;
    
    private void Start()
    {
        animation = GetComponentInChildren<Animation>();
        // When variant walk clips are listed, one is picked at random and replaces the run clip
        // name.
        if (walks.Count > 0)
        {
            run = walks.RandomIndex(); 
        }
        animation[run].layer = 1;
        animation[death].layer = 2;

        // An empty idle name skips the base layer entirely.
        if (idle != string.Empty)
        {
            animation[idle].layer = 0;
            animation[idle].normalizedTime = 1f;
            animation.Play(idle);
        }
        animation.Play(run);
        vehicle = GetComponent<ZRVehicle>();
        vehicle.OnVehicleStateEvent += OnVehicleStateReaction;
    }

    private void Update()
    {
        if(vehicle == null)
        {
            return; 
        }
        if (vehicle.destroyed)
        {
            return;
        }       
        // Playback rate scales with speed: at speed 20 and walkFactor 0.1 the run clip plays at
        // 2x; at zero speed its weight blends to 0 over 0.2 s.
        Walk(GetComponent<Rigidbody>().velocity.magnitude);     
    }

    private void Walk(float speed)
    {
        animation[run].speed = speed * walkFactor;                
        animation.Blend(run, speed > 0f ? 1f : 0f, 0.2f);
    }

    private void OnVehicleStateReaction(ZRVehicleState state)
    {
        switch (state)
        {
            case ZRVehicleState.Death:
                animation.Play(death);
                animation.Blend(death, 1f, 0.2f);
                break;
        }
    }
}
