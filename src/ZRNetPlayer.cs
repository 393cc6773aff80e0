/*
 * Fills one scoreboard row from a network player's property table and places the row by its index.
 */
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using System.Collections;

public class ZRNetPlayer : MonoBehaviour
{
    public Text id;
    public Text login;
    public Text rank;
    public Text frags;
    public Text deaths;

    public void Refresh(ExitGames.Client.Photon.Hashtable player, int index)
    {
        RectTransform tr = (RectTransform)transform;
        tr.localScale = Vector3.one;
        tr.position = Vector3.zero;
        // Rows step down 54 units from -16, so index 2 sits at -124; the next line resets z to 0.
        tr.anchoredPosition = new Vector2(0, -16 - 54 * index);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        
        id.text = index.ToString();
        // The table must hold login as a string and rank, frags and deaths as ints, or the casts
        // throw.
        login.text = (string)player["login"];
        rank.text = ZRStaff.GetRankById((int)player["rank"]).name.Translate();
        frags.text = ((int)player["frags"]).ToString();
        deaths.text = ((int)player["deaths"]).ToString();
    }
}
