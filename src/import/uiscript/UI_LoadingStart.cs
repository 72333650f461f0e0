/*
 * OnProgress shows UI_LoadingStart on the Normal root if it is not already showing, then writes
 * the message into its label and the percent into its slider.
 */
using UnityEngine;
public class UI_LoadingStart : UIBase
{
    public UISlider slider;
    public UILabel loadingText;
    public static void OnProgress(string message, float percent)
    {
        if (!UIManager.Instance.IsShowing("UI_LoadingStart"))
        {
            UIManager.Instance.ShowUI("UI_LoadingStart", null, UIManager.UIRootType.Normal);
        }
        UI_LoadingStart ui_start = UIManager.Instance.GetUI("UI_LoadingStart") as UI_LoadingStart;
        ui_start.loadingText.text = message;
        ui_start.slider.value = percent;
    }
}
