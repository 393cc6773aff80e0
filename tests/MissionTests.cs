using UnityEngine;
using Xunit;

public class MissionTests
{
    /// <summary>
    /// Hangar to battle and back: the first main mission is played to its end and its reward
    /// credited when the result window closes.
    /// </summary>
    [Fact]
    public void MissionFromHangarCreditsTheResult()
    {
        Scenes.Start();
        int money = ZRPlayer.GetParam(ZRUserParam.Money);
        ZRStaff.SetTask(ZRStaff.GetNextTask(ZRTaskType.Main, null));
        ZRTask task = ZRStaff.GetTask();
        ZRStaff.instance.ToBattle(2);
        Host.Frame();
        Assert.Equal("lev_Map1", Application.loadedLevelName);

        Input.SetMouse(true, Vector3.zero);
        Host.Frame();
        Input.SetMouse(false, Vector3.zero);
        Host.Frame();
        ZRGameController.GetController().transform.position = new Vector3(0, 0, 40); // on the bots' spawn point: each is pushed apart from it
        ZRUIDispatcher.instance.OnButton((int)ZRAction.Shoot);
        for (int i = 0; i < 20000 && Application.loadedLevelName != "lev_Hangar"; i++) Host.Frame();
        Host.Frame();

        Assert.Equal(ZRTaskStatus.Complete, task.status);
        Assert.True(int.Parse(ZRWindowResult.instance.frags.text) >= 3);
        int award = int.Parse(ZRWindowResult.instance.money.text);
        ZRWindowResult.instance.Show(false);
        Assert.Equal(money + award, ZRPlayer.GetParam(ZRUserParam.Money));
        Assert.Equal(1, ZRPlayer.GetParam(ZRUserParam.Battles));
    }
}
