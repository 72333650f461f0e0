/*
 * Serializable inspector data for a UI conversation step. UIConversationContent holds the speaker
 * line, with a face sprite, a follow target, a screen slot, an optional animation and clip, and
 * objects to remove. UIConversationOther describes an extra object shown beside it in a given
 * slot. String fields default to empty rather than null.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class UIConversationContent
{
    /// <summary>
    /// 人物名字
    /// </summary>
   public string Name=string.Empty;

    /// <summary>
   /// 对话内容
   /// </summary>
    public string Content=string.Empty;
	
    
   public string FaceSprite = string.Empty;
   public GameObject FollowTarget = null;


  	/// <summary>
  	/// Defaults to the Left_Left slot, so an entry left unset in the inspector still gets a screen
  	/// position.
  	/// </summary>
  	public LocalPosition TargetPosition= LocalPosition.Left_Left;
  	
  //启用动画
  public string AnimationName=string.Empty;
   public bool LoopAnim = false;
  
  //播放声音
  public AudioClip AudioPlayer=null;
  
  //删除之前的对象
  public List<GameObject> RemoveList=null;
		
}

/// <summary>
/// One extra object shown with a conversation step; Event_ShowUIDialog keeps a list of these next
/// to its main content.
/// </summary>
[System.Serializable]
public class UIConversationOther
{
  
  public GameObject AddedObject=null;
	public LocalPosition AddedPosition=LocalPosition.Left_Left;
	
	//启用动画
  public string AnimationName=string.Empty;
   public bool LoopAnim = false;
  
  //播放声音
  public AudioClip AudioPlayer=null;
}
