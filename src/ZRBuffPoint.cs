/*
 * Creates a child transform named "buffPoint" that marks where buffs act on an object. The first
 * id in buffIds decides its offset: 0 puts it one unit down, 1 two units up, and 2 one unit up.
 * Callers fill buffIds and then call Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZRBuffPoint : MonoBehaviour
{
    //позиция воздействия бафов
    public Transform point;
    public List<int> buffIds = new List<int>();

    public void Init()
    {
        point = new GameObject().transform;
        point.parent = transform;

        // buffIds must hold at least one id, or indexing [0] throws. Only the first id is read.
        // Ids other than 0, 1 and 2 skip the offset.
        switch (buffIds[0])
        {
            case 0:
                point.transform.localPosition = Vector3.down;
                break;

            case 1:
                point.transform.localPosition = Vector3.up*2;
                break;

            case 2:
                point.transform.localPosition = Vector3.up;
                break;
        }

        point.name = "buffPoint";
    }
}
