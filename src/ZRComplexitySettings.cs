/*
 * Describes one difficulty tier of a task: which vehicle, level and upgrade count it needs, and
 * how bot settings are scaled. ZRTask.GetComplexity picks one tier per run, and Clone copies the
 * bot settings through their own Clone method.
 */
using System;
using UnityEngine;

[Serializable]
public class ZRComplexitySettings
{
    public string name = "Easy";

    public ZRComplexity complexity;

    [Header("Техника (если нет разницы, на какой проходить -1)")]
    public int vehicleId;

    [Header("Уровень техники")]
    public int vehicleLevel;

    [Header("Количество установленных апгрейдов")]
    public int upgrades;

    [Header("Коэффициент всех настроек ботов")]
    public float settingsBotsKoef = 0.5f;

    [Header("Или конкретных")]
    public ZRSettings settingsBots;

    [Header("Враги всегда идут на игрока")]
    public bool followPlayer;
    public  ZRComplexitySettings Clone()
    {
        return new ZRComplexitySettings
        {
            complexity = this.complexity,
            vehicleId = this.vehicleId,
            upgrades = this.upgrades,
            settingsBotsKoef = this.settingsBotsKoef,
            settingsBots = this.settingsBots.Clone(),
            followPlayer = this.followPlayer
        };
    }
}
