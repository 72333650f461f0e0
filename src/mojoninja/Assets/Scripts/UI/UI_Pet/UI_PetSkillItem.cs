/*
 * Drives one pet skill row made of NGUI widgets. At Start it picks the icon sprite by checking
 * which fixed skill-name substring the label text contains. When the Playlveffect UI event
 * arrives, it reads the label's height to get a line count, then sizes, places and shows or hides
 * the highlight sprite to match. The handler is registered in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_PetSkillItem : MonoBehaviour 
{
    public UILabel petskills;
    public UISprite petskillssel;
    public UISprite skillIcon;
    /// <summary>
    /// Label height divided by 20 with integer division, used as a line count, e.g. height 85 gives
    /// 4.
    /// </summary>
    int h;
    string labeltext;
    int posy;
    Vector3 npos;

    /// <summary>
    /// Highlight positions for line counts 3 to 6, indexed by h minus 3.
    /// </summary>
    Vector3[] labelpos = new Vector3[]{
        new Vector3 (0f,-29f,0f),new Vector3 (0f,-37f,0f),new Vector3 (0f,-47f,0f),new Vector3 (0f,-51f,0f)
    };

    Vector3[] effectpos = new Vector3[]{
        new Vector3 (49f,-45f,0f),new Vector3 (63.45f,-45f,0f),new Vector3(49f,-88f,0f),new Vector3 (63.45f,-88f,0f)
    };

    public static List<string> skills;
    /// <summary>
    /// Entries line up with the order of the substring checks in SetskillIcon.
    /// </summary>
    string[] petskillIconName = new string[]{"2321313","56","CoinAddtion","DiamondAddtion","ScroeAddtion","Jump3","lang_eyes"};
    void Awake()
    {
        // Paired with the unregister in OnDestroy so the manager does not keep calling a destroyed
        // row.
        UIManager.RegisterUIEventHander(UIEventType.Playlveffect, OnEvent);

    }
    void OnEvent(UIEventType eventType, System.Object parma)
    {
        labeltext = petskills.text;
        // The resize runs only for Playlveffect and only when the label text is not null.
        if (labeltext != null)
        {
            if (eventType == UIEventType.Playlveffect)
            {
                Setpetskilldescript();

            }
        }
    }
    
    void Start()
    {
        SetskillIcon();
    }
    public void SetskillIcon()
    {
        // The first matching substring wins, so the order of checks matters. Text with no match
        // leaves the current sprite unchanged.
        if (petskills.text.Contains("冰破星辰"))
        {
            skillIcon.spriteName = petskillIconName[0];
        }
        else if (petskills.text.Contains("冲刺技能"))
        {
            skillIcon.spriteName = petskillIconName[1];
        }
        else if (petskills.text.Contains("金币加成"))
        {
            skillIcon.spriteName = petskillIconName[2];
        }
        else if (petskills.text.Contains("宝石增加量"))
        {
            skillIcon.spriteName = petskillIconName[3];
        }
        else if (petskills.text.Contains("表现加成"))
        {
            skillIcon.spriteName = petskillIconName[4];
        }
        else if (petskills.text.Contains("三段跳"))
        {
            skillIcon.spriteName = petskillIconName[5];
        }
        else if (petskills.text.Contains("真实之眼"))
        {
            skillIcon.spriteName = petskillIconName[6];
        }
        
    }
    void Setpetskilldescript()
    {
        // For example, height 85 gives h = 4, so the highlight becomes 80 high at labelpos[1].
        h=petskills.height/20;
        if (petskillssel != null)
        {
            if (h == 3)
            {
                petskillssel.gameObject.SetActive(true);
                petskillssel.height = 64;
                petskillssel.transform.localPosition=labelpos[0];
            }
            else if (h == 4)
            {
                petskillssel.gameObject.SetActive(true);
                petskillssel.height = 80;
                petskillssel.transform.localPosition = labelpos[1];
            }
            else if (h == 5)
            {
                petskillssel.gameObject.SetActive(true);
                petskillssel.height = 99;
                petskillssel.transform.localPosition = labelpos[2];
            }
            else if (h == 6)
            {
                petskillssel.gameObject.SetActive(true);
                petskillssel.height = 120;
                petskillssel.transform.localPosition = labelpos[3];
            }
            else
            {
                // Line counts outside 3 to 6 hide the highlight.
                petskillssel.gameObject.SetActive(false);
            }
        }
        // Negative pixel height of the counted lines; h = 4 gives -80.
        posy =-(h * 20);
    }
    void OnDestroy()
    {
        UIManager.UnregisterUIEventHander(UIEventType.Playlveffect, OnEvent);
    }
    void Update ()
    {
	    
	}
}
