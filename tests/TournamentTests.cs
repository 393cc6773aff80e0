/*
 * Drives the tournament quest from the hangar through a simulated network session and checks each
 * phase of it. Tests start from two helpers: Enter loads the battle as a logged-in player and
 * pumps frames until both the stage controller and the player's vehicle exist, and FailToConnect
 * does the same with the server marked unreachable. Rival adds a second client by creating
 * rival-owned copies of the player's vehicle and stage controller and linking them to the local
 * views. Time moves only through Host.Frame, Host.Run and Host.Pause, so every timing assertion
 * depends on Host.deltaTime.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The online tournament (quest 11) on the local Photon stand-in: entering, the stage, network
/// sync, the scoreboard and a failed connection.
/// </summary>
public class TournamentTests
{
    // From the hangar into the tournament map, with the player's vehicle and the stage controller in place.
    static ZRVehicle Enter()
    {
        Scenes.Start();
        // The login is stored before entering because it becomes the player's "login" network
        // property, which the entry test expects to read back as "Ace".
        PlayerPrefs.SetString("login", "Ace");
        ZRStaff.SetTask(ZRStaff.instance.quests.First(q => q.id == 11));
        ZRStaff.instance.ToBattle(2);
        // The wait is capped at 20 frames, so if either object fails to appear the helper still
        // returns, possibly null, and the calling test fails at its first use.
        for (int i = 0; i < 20 && (ZRStageController.instance == null || ZRGameController.GetController() == null); i++) Host.Frame();
        Host.Frame();
        return ZRGameController.GetController();
    }

    /// <summary>
    /// Returns the first AI vehicle or null, so it serves both as the polling condition and as the
    /// lookup once the bot exists.
    /// </summary>
    static ZRVehicle Bot()
    {
        return Object.FindObjectsOfType<ZRVehicle>().FirstOrDefault(v => v.ai);
    }

    [Fact]
    public void EnterTournamentCreatesRoomVehicleAndStage()
    {
        ZRVehicle me = Enter();

        Assert.StartsWith("SBattle", PhotonNetwork.room.name);
        Assert.Equal(Application.loadedLevelName, PhotonNetwork.room.customProperties["map"]);
        Assert.Contains(Application.loadedLevelName, new[] { "lev_Map1", "lev_Map2" });
        var props = PhotonNetwork.player.customProperties;
        Assert.Equal("Ace", props["login"]);
        Assert.Equal(ZRStaff.GetRank().id, props["rank"]);
        Assert.IsType<int[]>(props["colors"]);
        Assert.Equal(0, props["frags"]);
        Assert.Equal(0, props["deaths"]);
        Assert.Equal(0, props["team"]);
        Assert.True(me.GetComponent<PhotonView>().isMine);
        Assert.Equal(0, me.team);
        // The player must spawn within 3 units of (0, 1, -40).
        Assert.True(Vector3.Distance(me.transform.position, new Vector3(0, 1, -40)) < 3);
        Assert.Same(me.transform, ZRCamera.instance.target);
        // The stage controller's view has no owner, but its view id must still be positive.
        Assert.Null(ZRStageController.instance.photonView.owner);
        Assert.True(ZRStageController.instance.photonView.viewID > 0);
    }

    [Fact]
    public void StageStartsAtFirstBloodClosesTheRoomAndEndsInTheHangar()
    {
        ZRVehicle me = Enter();
        ZRStageController stage = ZRStageController.instance;
        // The bot spawns later than the player, so the test polls for it for up to 1000 frames.
        for (int i = 0; i < 1000 && Bot() == null; i++) Host.Frame();
        Host.Frame(); // the bot's Start
        ZRVehicle bot = Bot();
        Assert.Null(bot.GetComponent<PhotonView>().owner);
        // Before any kill the 120-second stage timer stays full and the label shows the waiting
        // text instead of a time.
        Assert.Equal(120, stage.stageTimer.current);
        Assert.Equal("lblWaitForFirstBlood".Translate(), stage.timer.text);

        // A probability of 1 forces the bot's first bonus to drop on death, so a ZRBonus is
        // certain to exist for the next assertion.
        bot.commonSettings.bonusSystem.bonuses[0].probability = 1;
        // Killing the bot with my vehicle as the killer is the first blood that starts the stage.
        bot.commonSettings.Death(me);
        Assert.True(Object.FindObjectOfType<ZRBonus>().GetComponent<PhotonView>().viewID > 0); // the room's bonus
        Host.Run(1);
        // One second after first blood, 120 - 1 = 119 s is shown as 1:59.
        Assert.Equal("1:59", stage.timer.text);
        Assert.Equal(1, PhotonNetwork.player.customProperties["frags"]);
        // After 89 s the room is still open and after 91 s it is closed, so the room closes at
        // about 90 s into the stage.
        Host.Run(88);
        Assert.True(PhotonNetwork.room.open);
        Host.Run(2);
        Assert.False(PhotonNetwork.room.open);
        // The stage ends on its own at 120 s; up to 3000 further frames are allowed for the return
        // to the hangar.
        for (int i = 0; i < 3000 && Application.loadedLevelName != "lev_Hangar"; i++) Host.Frame();
        Host.Frame();
        Assert.Equal("lev_Hangar", Application.loadedLevelName);
        Assert.False(PhotonNetwork.connected);
        Assert.True(ZRWindowResult.instance.gameObject.activeSelf);
        Assert.Equal("1", ZRWindowResult.instance.frags.text);
    }

    [Fact]
    public void StageStartsAfterItsForceTimeWithoutAKill()
    {
        Enter();
        // The step is saved and restored in finally so that later tests run with the usual frame
        // time.
        float dt = Host.deltaTime;
        try
        {
            Host.deltaTime = 0.5f;
            // At 0.5 s per frame, 198 s without a kill leave the timer full, and 3 more seconds
            // start it, so the forced start falls between 198 and 201 s.
            Host.Run(198);
            Assert.Equal(120, ZRStageController.instance.stageTimer.current);
            Host.Run(3);
            Assert.True(ZRStageController.instance.stageTimer.current < 120);

            // Paused and resumed: the stage waits again, then goes on.
            Host.Pause(true);
            Host.Pause(false);
            float left = ZRStageController.instance.stageTimer.current;
            // After the resume the timer holds for over 110 s, then moves within the next 15 s.
            Host.Run(110);
            Assert.Equal(left, ZRStageController.instance.stageTimer.current);
            Host.Run(15);
            Assert.True(ZRStageController.instance.stageTimer.current < left);
        }
        finally { Host.deltaTime = dt; }
    }

    // A second client: its copy of my vehicle, and its stage controller, which receives the relayed RPCs.
    static GameObject Rival(ZRVehicle me)
    {
        PhotonPlayer rival = PhotonNetwork.AddRemotePlayer("Rival");
        // Colour id 5 comes first here, and the paint test expects it on the copy's _Color1.
        rival.customProperties["colors"] = new[] { 5, 4, 3 };
        // The copy starts 3 units to the side of my spawn, so matching positions later proves the
        // sync moved it.
        GameObject copy = PhotonNetwork.InstantiateFor(rival, "Vehicles/Buggy", new Vector3(3, 1, -40), Quaternion.identity);
        PhotonNetwork.LinkCopy(me.GetComponent<PhotonView>(), copy.GetComponent<PhotonView>());
        GameObject stage = PhotonNetwork.InstantiateFor(rival, "System/StageController", Vector3.zero, Quaternion.identity);
        // Disabling the component stops the copy's own per-frame stage logic; through its linked
        // view it can still receive RPCs.
        stage.GetComponent<ZRStageController>().enabled = false;
        PhotonNetwork.LinkCopy(ZRStageController.instance.photonView, stage.GetComponent<PhotonView>());
        return copy;
    }

    [Fact]
    public void RemoteCopyFollowsPositionHPModulesActionsAndPaint()
    {
        ZRVehicle me = Enter();
        GameObject copy = Rival(me);
        ZRVehicle other = copy.GetComponent<ZRVehicle>();
        Assert.Equal("Rival", copy.name);

        // The HP change is made only on my side; after 1.5 s of sync the copy must report 500 too.
        me.commonSettings.currentSettings[ZRSetting.HP, false].current = 500;
        Host.Run(1.5f);
        Assert.Equal(ZRStaff.GetColorById(5).color, other.painter.mat.GetColor("_Color1"));
        Assert.True(Vector3.Distance(me.transform.position, copy.transform.position) < 0.5f);
        Assert.Equal(500, other.commonSettings.currentSettings[ZRSetting.HP, false].current);
        ZRModule gun = other.slotModules[ZRBattleSlot.Main];
        Assert.Equal(me.slotModules[ZRBattleSlot.Main].id, gun.id);

        // Shoot is held for a single frame, and the shot count is read from the children under the
        // main gun's first point.
        ZRUIDispatcher.instance.OnButton((int)ZRAction.Shoot);
        Host.Frame();
        ZRUIDispatcher.instance.OnButtonUp((int)ZRAction.Shoot);
        // The copy flashes its muzzle once for each of the owner's shots.
        int shots = me.slotModules[ZRBattleSlot.Main].points[0].childCount;
        Assert.True(shots > 0);
        Assert.Equal(shots, gun.points[0].childCount);
    }

    [Fact]
    public void PlayersDeathReachesItsCopyOnTheOtherClient()
    {
        ZRVehicle me = Enter();
        GameObject copy = Rival(me);
        ZRVehicle killer = PhotonNetwork.InstantiateFor(PhotonNetwork.otherPlayers[0], "Vehicles/Jeep", new Vector3(-3, 1, -40), Quaternion.identity).GetComponent<ZRVehicle>();

        // No frames run between the death and the assertion, so the copy must be destroyed at
        // once.
        me.commonSettings.Death(killer);
        Assert.True(copy.GetComponent<ZRCommonSettings>().destroyed);
    }

    // The rival's client sees its vehicle die at my hands and relays it: the frag and the kill-feed line are mine.
    [Fact]
    public void RelayedDeathCountsTheLocalKillersFrag()
    {
        ZRVehicle me = Enter();
        Rival(me);
        ZRVehicle victim = PhotonNetwork.InstantiateFor(PhotonNetwork.otherPlayers[0], "Vehicles/Jeep", new Vector3(-3, 1, -40), Quaternion.identity).GetComponent<ZRVehicle>();
        int lines = ZRAlertSystem.instance.alerts.Count;
        // The rival's controller is the one that is not the local singleton.
        ZRStageController rivals = Object.FindObjectsOfType<ZRStageController>().First(s => s != ZRStageController.instance);
        // The arguments are the victim's view id and then the killer's; sent to Others, the RPC
        // reaches my controller.
        rivals.photonView.RPC("Destroyed", PhotonTargets.Others, victim.sync.photonView.viewID, me.sync.photonView.viewID);
        Assert.True(victim.commonSettings.destroyed);
        Assert.Equal(1, PhotonNetwork.player.customProperties["frags"]);
        // The new kill-feed line is appended at the index equal to the earlier count.
        Assert.Equal(me.name, ZRAlertSystem.instance.alerts[lines].killer.text);
    }

    // The rival's copy of the map's spawner shows the item the master's spawner put out.
    [Fact]
    public void SpawnerCopyCarriesTheSpawnedItem()
    {
        Enter();
        ZRSpawner source = Object.FindObjectOfType<ZRSpawner>();
        ZRSpawner copy = Object.Instantiate(source);
        PhotonNetwork.LinkCopy(source.GetComponent<PhotonView>(), copy.GetComponent<PhotonView>());
        // An itemId of -1 means no item; 5.5 s are allowed for the master's spawner to put one
        // out.
        Host.Run(5.5f);
        Assert.NotEqual(-1, source.itemId);
        Assert.Equal(source.itemId, copy.itemId);
        // Hiding the item on the source clears the copy after one frame.
        source.HideItem();
        Host.Frame();
        Assert.Equal(-1, copy.itemId);
    }

    [Fact]
    public void ScoreboardListsPlayersAsTheyComeAndGo()
    {
        ZRVehicle me = Enter();
        ZRWindowNetStatistic board = ZRWindowNetStatistic.instance;
        board.Show(true);
        Assert.Single(board.players);
        ZRNetPlayer row = board.players[0];
        // With only me present the row shows id 1, my login, the first rank label and zero frags
        // and deaths.
        Assert.Equal(new[] { "1", "Ace", "lblRank01".Translate(), "0", "0" }, new[] { row.id.text, row.login.text, row.rank.text, row.frags.text, row.deaths.text });

        PhotonPlayer rival = PhotonNetwork.AddRemotePlayer("Rival");
        PhotonNetwork.AddRemotePlayer("Third");
        // Rows are added as players join, without calling Show again.
        Assert.Equal(3, board.players.Count);
        Assert.Equal("Third", board.players[2].login.text);
        rival.customProperties["frags"] = 2;
        // The changed frags value appears only after the Connected RPC refreshes the board.
        ZRStageController.instance.photonView.RPC("Connected", PhotonTargets.All);
        Assert.Equal("2", board.players[1].frags.text);
        PhotonNetwork.CloseConnection(rival);
        // After the rival leaves and the board is shown again, its row is gone and "Third" moves
        // up to the second row.
        board.Show(true);
        Assert.Equal(2, board.players.Count);
        Assert.Equal("Third", board.players[1].login.text);
    }

    [Fact]
    public void RespawnCountdownOpensTheScoreboard()
    {
        ZRVehicle me = Enter();
        // A death with no killer argument still counts in my deaths.
        me.commonSettings.Death();
        Host.Run(1.5f);
        Assert.True(ZRWindowNetStatistic.instance.gameObject.activeSelf);
        Assert.Equal("1", ZRWindowNetStatistic.instance.players[0].deaths.text);
        // The scoreboard is shown 1.5 s after death and hidden again by 8.5 s.
        Host.Run(7);
        Assert.False(ZRWindowNetStatistic.instance.gameObject.activeSelf);
    }

    // From the hangar into the tournament with the server out of reach.
    static void FailToConnect()
    {
        Scenes.Start();
        // Reachability is turned off before ToBattle so the connection attempt fails.
        PhotonNetwork.serverReachable = false;
        ZRStaff.SetTask(ZRStaff.instance.quests.First(q => q.id == 11));
        ZRStaff.instance.ToBattle(2);
        Host.Frame();
    }

    [Fact]
    public void UnreachableServerClosesTheStoryAndTellsSo()
    {
        FailToConnect();
        Assert.False(ZRScreenStory.instance.gameObject.activeSelf);
        Assert.True(ZRWindowInfo.instance.gameObject.activeSelf);
        Assert.Equal("lblFailedToConnect".Translate(), ZRWindowInfo.instance.text.text);
        Assert.Equal("lev_Hangar", Application.loadedLevelName);
    }

    [Fact]
    public void RetryAfterAFailureReusesTheConnector()
    {
        FailToConnect();
        PhotonNetwork.serverReachable = true;
        ZRStaff.SetTask(ZRStaff.instance.quests.First(q => q.id == 11));
        ZRStaff.instance.ToBattle(2);
        for (int i = 0; i < 10; i++) Host.Frame();
        // Retrying the quest must leave one connector and one player vehicle, not one extra for
        // each attempt.
        Assert.Single(Object.FindObjectsOfType<ZRConnector>());
        Assert.Single(Object.FindObjectsOfType<ZRVehicle>(), v => !v.ai);
        Assert.NotNull(PhotonNetwork.room);
    }
}
