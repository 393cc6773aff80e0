/*
 * Declares character movement states numbered 0 to 4, plus an animation lookup that returns a
 * weight, time and index for a control parameter.
 */
using UnityEngine;

public enum CharacterState
{
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}

public interface AnimationInfo
{
    BlendInfo GetBlendInfo(string control_param);
}

public struct BlendInfo
{
    public int weight;
    public float time;
    public int index;
}
