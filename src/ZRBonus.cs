/*
 * A pickup that settles onto the ground when it starts and, when a player vehicle collects it,
 * changes that vehicle's settings. It can change the vehicle's own settings, change its weapon
 * settings, or switch on a buff from ZRBuffController. After that it hides itself.
 */
using UnityEngine;

public class ZRBonus : ZRPickItem
{
    public ZRInfluence influence;
    [Header("Настройки баффа")]
    public ZRSettings settings;
    [Header("Тип изменения: добавление, либо умножение")]
    public ZRSetMode mode;

    [Header("Либо непосредственно сам бафф, настраивается в контроллере!")]
    public int buffId = -1;

    /// <summary>
    /// Casts a ray 200 units straight down. The ray ignores the Bonus and Vehicle layers, so it
    /// does not hit itself or a car. If it hits, the pickup is placed 2 units above the hit point.
    /// If nothing is within range, the position stays as set. This runs before base.Start.
    /// </summary>
    public override void Start()
    {
        RaycastHit hit;

        if (Physics.Raycast(transform.position, Vector3.down, out hit, 200,
            ~((1 << LayerMask.NameToLayer("Bonus")) | (1 << LayerMask.NameToLayer("Vehicle")))))
        {
            transform.position = hit.point + Vector3.up * 2;
        }

        base.Start();
    }

    public override void GetIt(ZRVehicle vehicle)
    {
        // AI vehicles cannot collect bonuses. The method returns before SetActive(false), so the
        // pickup stays in place for the next vehicle.
        if (vehicle.ai)
        {
            return;
        }
       
        // A buffId of -1 means the pickup uses its own settings and mode. Any other value names a
        // buff that is looked up by id and applied instead. In that case influence, settings and
        // mode are ignored.
        if (buffId == -1)
        {
            switch (influence)
            {
                case ZRInfluence.Vehicle:
                    vehicle.commonSettings.Change(settings, mode);
                    break;

                case ZRInfluence.Weapons:
                    vehicle.ChangeWeaponSettings(settings, mode);
                    break;
            }
        }
        else
        {
            vehicle.commonSettings.BuffOn(ZRBuffController.GetById(buffId), null);
        }

        gameObject.SetActive(false);
    }
}
