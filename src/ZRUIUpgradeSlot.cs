/*
 * Drop target for drags; each drop logs a message and passes this slot's index to
 * ZRUpgradesInfo.OnDrop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ZRUIUpgradeSlot : MonoBehaviour, IDropHandler
{
    public      int     index;

    public void OnDrop(PointerEventData eventData)
    {
        Debug.Log       ("OnDrop:");
        ZRUpgradesInfo  .OnDrop(index);
    }
}
