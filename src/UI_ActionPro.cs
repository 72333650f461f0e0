/*
 * Offers one-shot in-run actions (sprint, ghost, relay) as a timed prompt. ShowPro packs a type
 * and a callback, OnShow reveals the matching button group, and ProProgress drains the sliders
 * until the prompt times out. The callback receives the chosen action, or an empty string on
 * timeout, before the panel hides. Static counters record which actions were used and persist
 * across shows until ClearUserCount resets them.
 */
using UnityEngine;

public class UI_ActionPro : UIBase
{
	public UIButton actionRelay;
    public UIButton actionGhost;
    public UIButton actionSprint;
    public UIGrid itemGrid;
    public UIScrollView itemView;
    public UISlider[] slider;

	/// <summary>
	/// These counters are shared by every instance; 1 means used and 0 means available.
	/// </summary>
	static int relayCount = 0;
    static int ghostCount = 0;
    static int sprintCount = 0;
    private System.Action<string> _callback;

    protected override void OnShow()
    {
        base.OnShow();
        actionRelay.enabled = true;
        actionGhost.enabled = true;
        actionSprint.enabled = true;
        System.Collections.Generic.Dictionary<string, object> data = (System.Collections.Generic.Dictionary<string, object>)_parameterExtend;
        _callback = (System.Action<string>)data["callback"];

        // A sprint prompt closes once a sprint was used. Ghost, relay and both prompts close once
        // either ghost or relay was used.
        if (data["type"].ToString() == "actionSprint")
        {
            if(sprintCount == 1)
            {
                UIManager.Instance.CloseUI("UI_ActionPro",false);
            }
            else
            {
                    actionSprint.transform.parent.gameObject.SetActive(true);
                    // The sprint prompt gets a 156 by 156 collider, while the other types get a
                    // much larger one.
                    gameObject.GetComponent<UnityEngine.BoxCollider>().size = new Vector3(156,156,1);
            }


            
        }
        else if (data["type"].ToString() == "actionGhost")
        {
            if (ghostCount == 1 || relayCount == 1)
             {
                UIManager.Instance.CloseUI("UI_ActionPro",false);
            }
            else
            {
                    actionGhost.transform.parent.gameObject.SetActive(true);
                    gameObject.GetComponent<UnityEngine.BoxCollider>().size = new Vector3(10000,10000,1);
            }

        }
		else if (data["type"].ToString() == "actionRelay")
        {
            if (ghostCount == 1||relayCount == 1)
             {
                UIManager.Instance.CloseUI("UI_ActionPro",false);
            }        
            else
            {
                    actionRelay.transform.parent.gameObject.SetActive(true);
                    gameObject.GetComponent<UnityEngine.BoxCollider>().size = new Vector3(10000,10000,1);
            }
         

        }
        else if (data["type"].ToString() == "both")
        {
            if (ghostCount == 1 || relayCount ==1)
            {
                UIManager.Instance.CloseUI("UI_ActionPro",false);
            }
            else
            {
                    actionRelay.transform.parent.gameObject.SetActive(true);
                    actionGhost.transform.parent.gameObject.SetActive(true);
                    gameObject.GetComponent<UnityEngine.BoxCollider>().size = new Vector3(10000, 10000, 1);
            }
        }

        itemView.ResetPosition();
        // Sliders start full on each show. OnHide deactivates every button group, so only the
        // groups activated above are visible.
        for (int i = 0; i < slider.Length; i++)
        {
            
            slider[i].value = 1f;      
           }
        // ProProgress runs every 0.05 s from now until OnHide cancels it.
        this.InvokeRepeating("ProProgress", 0, 0.05f);
    }

    /// <summary>
    /// OnShow reads this dictionary back from _parameterExtend. callback may be null, and every use
    /// checks it.
    /// </summary>
    public static void ShowPro(string type, System.Action<string> callback = null)
    {
        System.Collections.Generic.Dictionary<string, object> param = new System.Collections.Generic.Dictionary<string, object>();
        param["type"] = type;
        param["callback"] = callback;
        UIManager.Instance.ShowUI(typeof(UI_ActionPro).Name, param, UIManager.UIRootType.Normal);
    }

    protected override void OnHide()
    {
        base.OnHide();
        this.CancelInvoke("ProProgress");
        actionSprint.transform.parent.gameObject.SetActive(false);
        actionGhost.transform.parent.gameObject.SetActive(false);
        actionRelay.transform.parent.gameObject.SetActive(false);
    }

    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);
        if (clickedObj.name == "ActionRelay")
		{
            if (_callback != null)
            {
                _callback("relay");
            }
            Hide();
			// The flag is set after Hide, so the next relay, ghost or both prompt closes at once.
			relayCount = 1;
		}
        else if(clickedObj.name == "StartSprint")
        {
            AudioController.Instance.Play(GameCommon.SoundID.Sprint, false, 3);
            if(_callback!=null)
            {
                _callback("sprint");
            }
            Hide();
            sprintCount = 1;
            // This fixed-string event is sent only while FirstEndlessDie is still 0; UI_Balance
            // sets it to 1 on the first endless death.
            if (SaveDataManager.FirstEndlessDie == 0)
            {
                JavaCommunication.Instance.OnTDEvent("立即使用赠送冲刺","");
            }
        }
        else if (clickedObj.name == "GhostDrug")
        {
            if (_callback != null)
            {
                _callback("ghost");
            }
            Hide();
            ghostCount = 1;
        }
    }
    
    private void ProProgress()
    {
        for (int i = 0; i < slider.Length; i++)
        {
            // Each tick removes 0.01, so a full slider reaches 0.05 after about 95 ticks, roughly
            // 4.75 seconds.
            slider[i].value -= 0.01f;

            if (slider[i].value <= 0.05)
            {
                if (_callback != null)
                {
                    // An empty string tells the callback that no action was chosen. sprintCount is
                    // also set here, so a timed-out prompt of any type blocks later sprint
                    // prompts.
                    _callback("");
                }
                actionRelay.enabled = false;
                actionGhost.enabled = false;
                actionSprint.enabled = false;
				sprintCount = 1;
				this.Hide();
				// Returning after the first slider crosses the threshold makes the timeout fire
				// once. All sliders drain in step, so the first one is enough.
				return;
                

            }
        }
    }


    /// <summary>
    /// Resets all use flags so every action can be offered again.
    /// </summary>
    public static void ClearUserCount()
    {
        relayCount = 0;
        ghostCount = 0;
        sprintCount = 0;
    }
}
