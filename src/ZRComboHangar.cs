/*
 * Shows one combo slot in the hangar, keyed by id into the staff combo list and into a Combo_<id>
 * preference that holds the running count earned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRComboHangar : MonoBehaviour
{
    public int id;

    public Image icon;
    public Text award;

    void Start()
    {
        // A nonzero stored count means the combo was earned before, so its icon shows.
        if (PlayerPrefs.GetInt("Combo_" + id, 0) != 0)
        {
            icon.sprite = ZRStaff.instance.combos[id].icon;
        }
    }

    public void Set(int amount)
    {
        Debug.Log("Combo_" + id + ": " + amount);
        // A zero or negative amount hides the award and stores nothing.
        award.gameObject.SetActive(amount > 0);

        if (amount > 0)
        {
            icon.sprite = ZRStaff.instance.combos[id].icon;
            // E.g. 3 combos at 50 each shows 150.
            award.text = ZRStaff.instance.combos[id].GetAward(amount).ToString();
            PlayerPrefs.SetInt("Combo_" + id, PlayerPrefs.GetInt("Combo_" + id, 0) + amount);
        }
    }
}
