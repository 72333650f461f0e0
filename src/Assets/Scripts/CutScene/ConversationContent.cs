/*
 * Serializable record for one conversation line in a cutscene: speaker, text, sprite, dialog box
 * placement, an optional camera facing target, a duration and the cutscene to run next.
 */
using System;
using UnityEngine;


[System.Serializable]
public class ConversationContent
{
	public string Name;
	public string Conversation;
	public string SpriteName;
	
	public Vector3 Position;//文本框的位置
	
	public bool isFace=false;//是否强制摄像机转看向TargetTrans  
	
	public Cutscene NextCutscene;

	public Transform TargetTrans;
	
	public float DurtionTime;
	
	public Transform TargetCamera;
}
