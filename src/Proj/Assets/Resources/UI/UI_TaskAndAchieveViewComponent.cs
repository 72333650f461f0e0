/*
 * Holds the labels, sprites, slider and state buttons of one task row, which UI_TaskAndAchieve
 * fills and reads back on click.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_Task_Items : MonoBehaviour
{
    public UILabel Name;

    public UILabel Description;

    public UISprite[] Rewards;
    public UILabel[] RewardsCount;


    public List<UILabel> Details;

    public UIButton[] States;

    public UILabel Progress_Current;
    public UILabel Progress_Max;
    public UISlider Progress_Slider;

    public UILabel Timeout;
    /// <summary>
    /// Set in code from task data and read when the row's buttons are clicked.
    /// </summary>
    [HideInInspector]
    public int ID;
    [HideInInspector]
    public int RewardID;
    [HideInInspector]
    public GameCommon.TaskData.eTaskType Type;
    [HideInInspector]
    public string DirectionUI;

    void Start()
    {
    }

    void Update()
    {
    }

}
