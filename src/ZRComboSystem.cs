/*
 * Passes each vehicle-destroyed event to every combo taken from ZRStaff. CompleteCombo shows a
 * battle popup at the victim, and BeginCheck runs one countdown coroutine per combo that clears
 * the combo's check flag once its timer runs out or the check is dropped. The combo list and the
 * death subscription are both set in Start, so without a ZRStaff instance the list stays empty and
 * no deaths are received.
 */
using UnityEngine;
using System.Collections;

public class ZRComboSystem : MonoBehaviour 
{
    public static ZRComboSystem instance;

    public Sprite defaultIcon;

    System.Collections.Generic.List<ZRCombo> combos = new System.Collections.Generic.List<ZRCombo>();

    void Start()
    {
        instance = this;
        
        if (ZRStaff.instance == null)
        {
            return;
        }

        combos = ZRStaff.instance.combos;
        
        ZRGameController.OnVehicleDestroyedEvent += OnDeathReaction;
    }

    void OnDeathReaction(ZRVehicle victim, int weaponId, ZRVehicle killer)
    {
        for (int i = 0; i < combos.Count; i++)
        {
            combos[i].Check(killer, weaponId, victim);
        }
    }

    public static void CompleteCombo(ZRCombo combo, Transform victim)
    {
        Debug.Log(combo.name.SetFormating("color:green") + " was completed");
        // The popup gets a random entry from the combo's title list. It is then parented under
        // this object at zero local position and unit scale.
        var cb = ZRComboBattle.New(combo.icon, combo.title.RandomIndex<string>(), 5f, victim.transform.position);
        cb.transform.SetParent(instance.transform);
        cb.transform.localPosition = Vector3.zero;
        cb.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Maps each combo to its running countdown so BeginCheck can stop the old one first. Entries
    /// are overwritten, never removed.
    /// </summary>
    System.Collections.Generic.Dictionary<ZRCombo, Coroutine> checks = new System.Collections.Generic.Dictionary<ZRCombo, Coroutine>();

    /// <summary>
    /// A streak begun again stops the countdown left from the one cleared before it.
    /// </summary>
    public static void BeginCheck(ZRCombo combo)
    {
        if (instance.checks.ContainsKey(combo))
            instance.StopCoroutine(instance.checks[combo]);
        instance.checks[combo] = instance.StartCoroutine(instance.CheckCombo(combo));
    }

    IEnumerator CheckCombo(ZRCombo combo)
    {
        WaitForSeconds wfs = new WaitForSeconds(1f);
        // Counts down in whole seconds. A timer of 3 waits three times, about three seconds, and
        // ends at 0 unless check is cleared sooner. A timer already at 0 ends at once.
        while (combo.check && combo.timer > 0f)
        {
            yield return wfs;
            combo.timer--;
        }

        combo.check = false;
    }

    void OnDestroy()
    {
        ZRGameController.OnVehicleDestroyedEvent -= OnDeathReaction;
    }
}
