/*
 * Pet emotion state that shows a confusion icon over the pet while active. OnEnter gets or adds a
 * UI_Pet_Emotion_Util on the pet and creates the icon, parented to UI_Pets.mUIPetType when that UI
 * is open. It then positions the icon with an offset chosen by the same check and starts its
 * animation. OnExit deletes it.
 */
using UnityEngine;

#region 类

[System.Serializable]
public class UI_Pet_Emotion_Confusion : PetEmotionState
{
    public override void OnEnter()
    {
        base.OnEnter();

        UI_Pet_Emotion_Util emotion = mMonoBehaviour.GetComponent<UI_Pet_Emotion_Util>();
        if (emotion == null)
        {
            emotion = mMonoBehaviour.gameObject.AddComponent<UI_Pet_Emotion_Util>();
        }
      
        // 创建emtion对象
        #region 添加头顶文字

        emotion.CreateEmotion(mMonoBehaviour.name, GetParent());
        
        Vector3 lPosition = mMonoBehaviour.transform.position;
        // The offset differs inside and outside the pet screen, and the z shift applies only
        // outside it.
        Vector3 lOffset = UIManager.Instance.IsShowing(typeof(UI_Pets).Name) ? new Vector3(0.3f, 0.6f, 0) : new Vector3(0.2f, 0.5f, -0.17f);

        emotion.SetPosition(lPosition, lOffset);
        // The sprite is named after this class, so renaming the class changes the image lookup.
        emotion.SetImg(typeof(UI_Pet_Emotion_Confusion).Name);
        emotion.StartAnimation();
        #endregion

    }

    /// <summary>
    /// Returns null when UI_Pets is not showing.
    /// </summary>
    private GameObject GetParent()
    {
        GameObject obj = null;
        if (UIManager.Instance.IsShowing(typeof(UI_Pets).Name))
        {
            obj = (UIManager.Instance.GetUI(typeof(UI_Pets).Name) as UI_Pets).mUIPetType;
        }

        return obj;
    }

    public override void OnExit()
    {
        base.OnExit();

 
        #region 删除头顶文字
        UI_Pet_Emotion_Util emotion = mMonoBehaviour.GetComponent<UI_Pet_Emotion_Util>();
        if (emotion == null)
        {
            // Adding the component when none exists lets Delete be called even if OnEnter never
            // ran.
            emotion = mMonoBehaviour.gameObject.AddComponent<UI_Pet_Emotion_Util>();
        }

        emotion.Delete();
        #endregion
    }
}



#endregion
