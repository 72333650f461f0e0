/*
 * ShowBlack asks UIManager to open the UI_BlackScreen panel on the Normal root, and returns early
 * when no object named UIRoot exists.
 */
using UnityEngine;

[AddComponentMenu("Cutscene/Events/Circle Smaller")]
[CutsceneEventOverrideName("Circle Smaller")]
public class Event_CircleSmaller : CutsceneEvent{
	
	[CutsceneEventExclude]
	void Start () {
	}
	
	public void ShowBlack(){
		if(!GameObject.Find("UIRoot"))
			return ;
	
		UIManager.Instance.ShowUI("UI_BlackScreen",null,UIManager.UIRootType.Normal);
	}
}
