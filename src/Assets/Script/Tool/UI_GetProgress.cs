/*
 * Fills a progress popup from UIShowTip events: two count labels and a category label come from
 * the event's int array, and OnFinish destroys the popup and stops listening.
 */
using UnityEngine;

public class UI_GetProgress : MonoBehaviour {

    public UILabel CurrentCount;
    public UILabel AmountsCount;
    public UILabel ShowType;

    void Awake()
    {
        UIManager.RegisterUIEventHander(UIEventType.UIShowTip, OnEvent);
    }

    void OnEvent(UIEventType eventType, object param)
    {
        if (eventType == UIEventType.UIShowTip)
        {
            // param must be an int[] with at least three entries: [0] the current count, [1] the
            // total and [2] a category index from 0 to 6. An index outside 0-6 leaves ShowType's
            // text unchanged.
            int[] progress = param as int[];
            if (progress[2] == 0)
            {
                ShowType.text = "每日一";
            }
            if (progress[2] == 1)
            {
                ShowType.text = "每日二";
            }
            if (progress[2] == 2)
            {
                ShowType.text = "每日三";
            }
            if (progress[2] == 3)
            {
                ShowType.text = "每日四";
            }
            if (progress[2] == 4)
            {
                ShowType.text = "主线";
            }
            if (progress[2] == 5)
            {
                ShowType.text = "限时";
            }
            if (progress[2] == 6)
            {
                ShowType.text = "进阶";
            }
            CurrentCount.text = progress[0].ToString();
            AmountsCount.text = progress[1].ToString();

        }
    }

    public void OnFinish()
    {
        // Destroy is deferred to the end of the frame, so the unregister call below still runs.
        UnityEngine.GameObject.Destroy(this.gameObject);
        UIManager.UnregisterUIEventHander(UIEventType.UIShowTip, OnEvent);
    }

}
