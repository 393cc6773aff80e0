/*
 * Opens the configured store page and records the click in analytics under the game field's name.
 */
using UnityEngine;

public class ZROtherGameButton : MonoBehaviour
{
    public string game = "Strategy War";
    public string URL = "https://play.google.com/store/apps/details?id=com.welmero.irontanks";

	public void Click ()
    {
        Application.OpenURL(URL);

        ZRAnalytics.SendData(ZRAnalyticsEvent.URL, ZRAnalyticsParam.Id, game, 1);
	}
}
