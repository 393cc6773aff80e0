/*
 * Keeps a short stack of on-screen alerts for vehicle deaths and player connections. Start
 * registers the singleton and subscribes to the game controller's destroyed and instantiated
 * events, and OnDestroy unsubscribes from both. Both handlers end in the string overload of
 * OnDeathReaction, which creates an alert, restacks the list and schedules its removal. An alert
 * leaves after five seconds, or earlier when the list grows past max.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ZRAlertSystem : MonoBehaviour
{
    public static ZRAlertSystem instance;

    public Sprite defaultIcon;

    public List<ZRAlert> alerts = new List<ZRAlert>();

    public int max = 4;

    // Use this for initialization
    void Start()
    {
        instance = this;

        ZRGameController.OnVehicleDestroyedEvent += OnDeathReaction;
        ZRGameController.OnVehicleInstantiatedEvent += OnConnectReaction;
    }

    void OnConnectReaction(ZRVehicle connected)
    {
        // AI vehicles produce no connection alert.
        if (!connected.ai)
        {
            OnConnectReaction(connected, null);
        }
    }

    void OnConnectReaction(ZRVehicle connected, Sprite icon)
    {
        // The player's name takes the killer slot and the translated connected label takes the
        // victim slot, with no icon.
        OnDeathReaction(connected.name, icon, "lblConnected".Translate());
    }

    void OnDeathReaction(ZRVehicle victim, int weaponId, ZRVehicle killer)
    {
        Sprite icon = defaultIcon;
        if (weaponId >= 0)
        {
            icon = ZRStaff.GetModules()[weaponId].icon;
        }

        OnDeathReaction(killer.name, icon, victim.name);
    }

    void OnDeathReaction(string killer, Sprite icon, string victim)
    {
        ZRAlert alert = ZRAlert.New(killer, icon, victim);
        alert.transform.SetParent(instance.transform);
        alert.transform.localScale = Vector3.one;
        alert.transform.localPosition = Vector3.zero;

        alerts.Add(alert);
        for (int i = 0; i < alerts.Count; i++)
        {
            RectTransform tr = (RectTransform)alerts[i].transform;
            // The newest alert sits at 0 and each older one 64 units lower: with three alerts,
            // indexes 0, 1 and 2 land at -128, -64 and 0.
            tr.anchoredPosition = new Vector2(0, -64 * (alerts.Count - i - 1));
        }

        StartCoroutine(DestroyAlertRoutine(alert, 5f));

        if (alerts.Count > max)
        {
            DestroyAlert(alerts[0]);
        }
    }

    IEnumerator DestroyAlertRoutine(ZRAlert alert, float t)
    {
        yield return new WaitForSeconds(t);

        DestroyAlert(alert);
    }

    void DestroyAlert(ZRAlert alert)
    {
        // An alert already removed by overflow compares equal to null in Unity, so its later timed
        // call does nothing.
        if (alert == null)
        {
            return;
        }

        alerts.Remove(alert);
        GameObject.Destroy(alert.gameObject);
    }

    void OnDestroy()
    {
        ZRGameController.OnVehicleDestroyedEvent -= OnDeathReaction;
        ZRGameController.OnVehicleInstantiatedEvent -= OnConnectReaction;
    }
}
