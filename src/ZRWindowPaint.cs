/*
 * Paint window for the current vehicle. Show(true) finds the painter on that vehicle's model and
 * fills the colour pickers from the vehicle's colour slots. CalculateCost previews the picks on
 * the model and sums prices of changed slots. Buy charges that sum and records the colours;
 * closing, or Buy, reloads the painter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowPaint : ZRWindow 
{
    public static ZRWindowPaint instance;

    public Text cost;
    public ZRUIColor[] colors;
    public int totalCost;
    public ZRPainter painter;
    ZRVehicleStaff vehicle;

	void Awake () 
	{
		instance = this;
        // Pickers are matched to the vehicle's colour slots by index.
        colors = GetComponentsInChildren<ZRUIColor>();
        Show(false);
	}

    public override void Show(bool value)
    {
        if (value)
        {
            vehicle = ZRStaff.GetCurrentVehicle();
            painter = ZRModelDispatcher.instance.models[vehicle.id.ToString()].GetComponentInChildren<ZRPainter>();

            Refresh();
        }
        else
        {
            if (painter != null)
                painter.Load();
        }

        base.Show(value);
    }

    public void Refresh()
    {
        for (int i = 0; i < vehicle.colors.Count; i++)
        {
            colors[i].Set(vehicle.colors[i].colors, vehicle.colors[i].installed);
        }

        // Shows totalCost as last calculated; Refresh does not recompute it.
        cost.text = totalCost.ToString();
    }

    public void CalculateCost()
    {
        totalCost = 0;

        for (int i = 0; i < vehicle.colors.Count; i++)
        {
            // A slot costs nothing when its pick equals the installed colour. Two slots with one
            // changed at 300 give 300.
            totalCost += vehicle.colors[i].installed == colors[i].id ? 0 : colors[i].GetCost();
            painter.SetColor(i, colors[i].id);
        }

        cost.text = totalCost.ToString();
    }

    public void Buy()
    {
        // Colours are recorded only when the money change reports success. The painter reloads
        // either way.
        if(ZRPlayer.ChangeValue(ZRUserParam.Money, -totalCost))
        {
            for (int i = 0; i < vehicle.colors.Count; i++)
            {
                vehicle.BuyColor(i, colors[i].id);
            }

            ZRAnalytics.SendData(ZRAnalyticsEvent.Buy, ZRAnalyticsParam.Color, ((ZRVehicleSign)vehicle.id).ToString(), totalCost);
            Refresh();
        }

        painter.Load();
    }
}
