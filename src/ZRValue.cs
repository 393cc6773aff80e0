using System;
using UnityEngine;

/// <summary>
/// A float bounded by min and max: stats, cooldowns, timers, ammo, HP and experience bars.
/// </summary>
[Serializable]
public class ZRValue
{
    public float min;

    public float current;

    public float max;

    public ZRValue()
    {
    }

    /// <summary>
    /// Starts full: min 0, current = max.
    /// </summary>
    public ZRValue(float max) : this(0f, max, max)
    {
    }

    /// <summary>
    /// Bounds only; starts full at max.
    /// </summary>
    public ZRValue(float min, float max) : this(min, max, max)
    {
    }

    public ZRValue(float min, float current, float max)
    {
        this.min = min;
        this.current = current;
        this.max = max;
    }

    /// <summary>
    /// Position of current between min and max; 1 when min equals max, so such a bar reads full.
    /// </summary>
    public float percent
    {
        get
        {
            if (this.max == this.min)
            {
                return 1f;
            }
            return (this.current - this.min) / (this.max - this.min);
        }
    }

    public bool peaked
    {
        get
        {
            return this.current >= this.max;
        }
    }

    public bool minimum
    {
        get
        {
            return this.current <= this.min;
        }
    }

    public void Refresh()
    {
        this.current = this.max;
    }

    public void Reset()
    {
        this.current = this.min;
    }

    public ZRValue Clone()
    {
        return new ZRValue(this.min, this.current, this.max);
    }

    public float RandomValue()
    {
        return UnityEngine.Random.Range(this.min, this.max);
    }

    public static implicit operator float(ZRValue value)
    {
        return value.current;
    }

    // The operators return new instances with the same bounds, as a value type would.
    public static ZRValue operator ++(ZRValue value)
    {
        return new ZRValue(value.min, value.current + 1f, value.max);
    }

    public static ZRValue operator --(ZRValue value)
    {
        return new ZRValue(value.min, value.current - 1f, value.max);
    }

    public static ZRValue operator +(ZRValue value, float delta)
    {
        return new ZRValue(value.min, value.current + delta, value.max);
    }

    public static ZRValue operator -(ZRValue value, float delta)
    {
        return new ZRValue(value.min, value.current - delta, value.max);
    }

    /// <summary>
    /// Network form of HP: x is current, y is max.
    /// </summary>
    public static explicit operator Vector2(ZRValue value)
    {
        return new Vector2(value.current, value.max);
    }

    /// <summary>
    /// From the network form: min 0, current x, max y.
    /// </summary>
    public static explicit operator ZRValue(Vector2 value)
    {
        return new ZRValue(0f, value.x, value.y);
    }
}
