/*
 * Picks which bonus prefab to spawn and places it at one of the configured points. There are two
 * selection rules. "Alternatelly" rolls each bonus in list order. "Weight" picks one bonus in
 * proportion to its probability, using a total that Start works out once. CheckIt runs the chosen
 * rule and passes the index to Spawn. An index of -1 means nothing is spawned.
 */
using UnityEngine;
using System.Collections.Generic;

public enum ZRRandomType
{
    Alternatelly,
    Weight
}

[System.Serializable]
public class ZRBonusSettings
{
    public string name = "bonus1";

    /// <summary>
    /// Under Alternatelly this is the chance per roll. Under Weight it is the relative share of the
    /// total.
    /// </summary>
    [Range(0, 1)] public float probability = 0.5f;
}

public class ZRBonusSystem : MonoBehaviour
{
    public ZRRandomType randomType;
    /// <summary>
    /// The sum of all probabilities. Start fills it only when randomType is Weight, and never
    /// recomputes it, so later edits to bonuses are not reflected.
    /// </summary>
    private float summ;

    public List<ZRBonusSettings> bonuses = new List<ZRBonusSettings>();
    public List<Transform> points = new List<Transform>();

    void Start()
    {
        // If no spawn points are set, the system's own transform is used as the only point.
        if (points.Count == 0)
        {
            points.Add(transform);
        }

        if (randomType == ZRRandomType.Weight)
        {
            for (int i = 0; i < bonuses.Count; i++)
            {
                summ += bonuses[i].probability;
            }
        }
    }

    public void CheckIt()
    {
        int id = -1;

        switch (randomType)
        {
            case ZRRandomType.Alternatelly:
                id = GetAlternatellyBonus();
                break;

            case ZRRandomType.Weight:
                id = GetWeightBonus();
                break;
        }

        Spawn(id);
    }

    /// <summary>
    /// Each bonus gets its own independent roll, and the first success wins, so earlier entries are
    /// favoured. For example, two bonuses at 0.5 each give the first 50%, the second 25%, and 25%
    /// nothing at all.
    /// </summary>
    int GetAlternatellyBonus()
    {
        for (int i = 0; i < bonuses.Count; i++)
        {
            float t = Random.Range(0f, 1f);

            if (t < bonuses[i].probability)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Walks the running total down from summ and returns the first index where the remainder falls
    /// to t or below. Example with weights 0.5, 0.3 and 0.2 (summ 1): t=0.6 gives index 0
    /// (1-0.5=0.5≤0.6), and t=0.4 gives index 1 (0.5&gt;0.4, then 0.2≤0.4). So each index is hit in
    /// proportion to its weight.
    /// </summary>
    int GetWeightBonus()
    {
        float t = Random.Range(0f, this.summ);
        float s = this.summ;

        for (int i = 0; i < bonuses.Count; i++)
        {
            s -= bonuses[i].probability;

            if (s <= t)
            {
                return i;
            }
        }

        return -1;
    }

    void Spawn(int index)
    {
        if (index == -1) return;

        // The spawn point comes from the RandomIndex extension on the points list.
        Transform point = points.RandomIndex();

        // The bonus name must match a prefab under both "BonusesSingle/" for local play and
        // "Bonuses/" for Photon. In multiplayer the copy is created as a room scene object rather
        // than one owned by a player.
        if (ZRGameController.instance.playerMode == ZRPlayerMode.Single)
        {
            Instantiate(Resources.Load("BonusesSingle/" + bonuses[index].name), point.position, point.rotation);
        }
        else
        {
            PhotonNetwork.InstantiateSceneObject("Bonuses/" + bonuses[index].name, point.position, point.rotation, 0, null);
        }
    }

}
