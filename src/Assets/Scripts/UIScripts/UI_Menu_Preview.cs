/*
 * Handles touch on the preview role: every frame while the primary button or touch is held, a
 * horizontal touch movement turns the "Player"-tagged model and the "Zhuantai" turntable together.
 * A press without horizontal movement plays a random expression clip and a touch sound, but only
 * inside a central screen region. The menu part, animation, model and turntable are found by tag
 * on first use and cached; if no turntable exists, an empty object is created in its place.
 */
using UnityEngine;

public class UI_Menu_Preview : MonoBehaviour
{
    public static UI_Menu_Preview Instance = null;
    private GameObject menuPart;
    private Animation animation;
    private Transform playerModel;
    private Transform rotatePlane;
    /// <summary>
    /// Degrees to turn this frame: the touch's x delta times 1.1, so a 10-pixel move turns about
    /// 11°.
    /// </summary>
    private float targetAngle = 1;
    private string[] randomAnimName = new string[2] { "ui_2", "ui_3" };

    #region  属性

    private GameObject MenuPart
    {
        get
        {
            if (menuPart == null)
            {
                menuPart = GameObject.FindGameObjectWithTag("UI_Menu_Part");
            }
            return menuPart;
        }
    }

    private Animation PlayerAnimation
    {
        get
        {
            if (animation == null)
            {
                animation = PlayerModel.GetComponent<Animation>();

            }
            return animation;
        }
    }

    private Transform PlayerModel
    {
        get
        {
            if (playerModel == null)
            {
                playerModel = GameObject.FindGameObjectWithTag("Player").transform;
            }
            return playerModel;
        }
    }

    private Transform RotatePlane
    {
        get
        {
            if (rotatePlane == null)
            {
                GameObject obj = GameObject.FindGameObjectWithTag("Zhuantai");
                if (obj)
                {
                    rotatePlane = obj.transform;
                }
                else
                {
                    rotatePlane = new GameObject("Zhuantai").transform;
                }
            }
            return rotatePlane;
        }
    }

    #endregion

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Without touches, as with a mouse, x stays 0, so holding the button calls Play every
            // frame instead of rotating.
            float x = Input.touchCount > 0 ? Input.GetTouch(0).deltaPosition.x : 0f;
            if (x > 0 || x < 0)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        targetAngle = x * 1.1f;
                        PlayerRotate();
                    }
                }
            }
            else
            {
                // Also reached while a touch is held still; the overlap checks in
                // PlayRandomAnimation and PlayAudio keep this from restarting clips and sounds
                // every frame.
                Play();
            }
        }
    }

    /// <summary>
    /// 点击屏幕处播放动作和声音
    /// </summary>
    private void Play()
    {
        if (ScreenRange)
        {
            PlayRandomAnimation();
            PlayAudio();
        }
    }

    /// <summary>
    /// 玩家触摸点击的区域
    /// </summary>
    private bool ScreenRange
    {
        get
        {
            // Unity's mousePosition starts at the bottom-left, so the region is the middle 20% of
            // the width and 30%–80% of the height; on a 1000×500 screen, x must lie between 400
            // and 600 and y between 150 and 400.
            if (Input.mousePosition.x > 0.4 * Screen.width &&
               Input.mousePosition.x < 0.6 * Screen.width &&
               Input.mousePosition.y > 0.3 * Screen.height &&
               Input.mousePosition.y < 0.8 * Screen.height)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 玩家模型旋转
    /// </summary>
    private void PlayerRotate()
    {
        if (RotatePlane != null && PlayerModel != null)
        {
            // The model orbits this component's position and the turntable spins about its own
            // centre, both by the same angle, so they stay aligned.
            PlayerModel.RotateAround(transform.position, Vector3.down, targetAngle);
            RotatePlane.RotateAround(RotatePlane.transform.position, Vector3.down, targetAngle);
        }
    }

    /// <summary>
    /// 播放随机的表情动画
    /// </summary>
    private void PlayRandomAnimation()
    {
        // Expressions play only when a "UI_Menu_Part"-tagged object is found or the UI_SelRole
        // screen is showing.
        if ((MenuPart != null || UIManager.Instance.IsShowing("UI_SelRole")))//为主菜单界面卡牌界面  or 主界面
        {
            // The integer Random.Range excludes its upper bound, so this picks "ui_2" or "ui_3".
            string animName = randomAnimName[Random.Range(0, 2)];
            if (PlayerModel != null && PlayerAnimation != null)//玩家模型存在
            {
                // A new clip starts only when neither expression is playing; layer 1 lets it blend
                // over the looping "stand" on the base layer.
                if (!AnimIsPlaying(randomAnimName[0]) && !AnimIsPlaying(randomAnimName[1]))
                {
                    PlayerAnimation[animName].layer = 1;
                    PlayerAnimation[animName].wrapMode = WrapMode.Once;
                    PlayerAnimation.CrossFade(animName);
                } 
            }
        }
    }

    private bool AnimIsPlaying(string animName = "")
    {
        return PlayerAnimation.IsPlaying(animName);
    }

    /// <summary>
    /// 播放触摸角色音效
    /// </summary>
    private void PlayAudio()
    {
        // Plays only while UI_Menu is showing with its part active, none of the listed pop-ups is
        // open, and no UI audio is playing; audio channel 2 is stopped before the role-specific
        // touch sound starts on it.
        if (UIManager.Instance.IsShowing(typeof(UI_Menu).Name) && MenuPart != null
            && MenuPart.active && !UIManager.Instance.IsShowing(typeof(UI_GiftSend).Name)
            && !UIManager.Instance.IsShowing(typeof(UI_Quality).Name)
            && !UIManager.Instance.IsShowing(typeof(UI_TipFrame).Name)
            && !UIManager.Instance.IsShowing(typeof(UI_EveryDayLogin).Name) && !UIManager.Instance.IsShowing(typeof(UI_BuySuccess).Name)
            && !UIManager.Instance.IsShowing(typeof(UI_SelectMode).Name) 
            && !UIManager.Instance.IsShowing(typeof(UI_Name4Sex).Name) 
            && !AudioController.Instance.UIAudioIsPlay())
        {
            AudioController.Instance.Stop(2);
            AudioController.Instance.Play(GameCommon.SoundID.UI_TouchRole, SaveDataManager.CurrentRoleID, false, 2);
        }
    }
}
