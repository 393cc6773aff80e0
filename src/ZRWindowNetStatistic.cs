/*
 * Keeps one UI row per Photon player. On each player-list update, and on Show(true) in
 * multiplayer, it instantiates or destroys row objects until the row count matches
 * PhotonNetwork.playerList. It then refreshes row i with player i's custom properties and rank
 * i+1.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using System.Collections.Generic;

public class ZRWindowNetStatistic : ZRWindow 
{
    public static ZRWindowNetStatistic instance;

    public List<ZRNetPlayer> players = new List<ZRNetPlayer>();
    ZRNetPlayer curr;

    void Start () 
	{
        instance = this;
        ZRConnector.OnUpdatePlayerListEvent += UpdateInfo;
        Show(false);
	}

    void OnDestroy()
    {
        ZRConnector.OnUpdatePlayerListEvent -= UpdateInfo;
    }

    public override void Show(bool value)
    {
        if(value == true && ZRGameController.instance.playerMode == ZRPlayerMode.Multiplayer)
        {
            UpdateInfo();
        }

        base.Show(value);
    }
	
    void UpdateInfo()
    {
        PhotonPlayer[] photonPlayers = PhotonNetwork.playerList;
        // With 4 players and 2 rows, count is 2 and two rows are added; with 1 player it is -1 and
        // one row is removed.
        int count = photonPlayers.Length - players.Count;

        if(count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject statistic = (GameObject)GameObject.Instantiate(Resources.Load("UI/UINetPlayer"));
                statistic.transform.SetParent(transform);
                players.Add(statistic.GetComponent<ZRNetPlayer>());
            }
        }

        if(count < 0)
        {
            for(int i = 0; i < -count; i++)
            {
                // Surplus rows are removed from the front; rows are matched to players only by
                // position.
                curr = players[0];
                players.Remove(curr);
                GameObject.Destroy(curr.gameObject);
            }
        }

        for (int i = 0; i < photonPlayers.Length; i++)
        {
            players[i].Refresh(photonPlayers[i].customProperties, i+1);
        }
    }
}
