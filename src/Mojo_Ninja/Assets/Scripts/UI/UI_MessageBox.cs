/*
 * Shows a modal dialog whose text, button set and result callback come from a MessageBoxInfo
 * passed as the show parameter. On show it clones a hidden template button once per needed button
 * and names each clone after its sprite constant. Clicks are matched against those same constants;
 * the matching DialogResult goes to the callback and the box hides. Clicks on any other object
 * flash the first button. On hide the clones are destroyed, so every show rebuilds the layout from
 * scratch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_MessageBox : UIBase
{
    /// <summary>
    /// Each value picks a fixed layout in OnShow; Message has no case there, so it shows only the
    /// text with no buttons.
    /// </summary>
    public enum MessageBoxButtons
    {
        OK,
        OKCancel,
        IKnow,
        YesNo,
        YesNoCancel,
        Cancel,
        Message,
    };

    public enum DialogResult
    {
        None,
        OK,
        Cancel,
        Iknow,
        Yes,
        No,
    };

    /// <summary>
    /// Read from the show parameter; resultCallBack may be null, in which case a button click only
    /// hides the box.
    /// </summary>
    public class MessageBoxInfo
    {
        public string Text { get; set; }
        public MessageBoxButtons messageBoxButtons { get; set; }
        public Action<DialogResult> resultCallBack { get; set; }
    }

    /// <summary>
    /// Each constant is both the sprite base name (suffixed with _normal, _hover and _pressed) and
    /// the name given to the cloned button, so changing one changes both the artwork lookup and the
    /// click dispatch.
    /// </summary>
    public const string img_ok = "anqueding";//确定按钮
    public const string img_cancel = "anquxiao";//取消按钮
    public const string img_yes = "anshi";//"是"按钮
    public const string img_no = "anfou";//"否"按钮
    public const string img_iknow = "anzhidaola";//"知道了"按钮

    private GameObject okButton;//确定按钮
    private GameObject cancelButton;//取消按钮
    private GameObject yesButton;//是按钮
    private GameObject noButton;//否按钮
    private GameObject iknowButton;//"知道了"按钮

    /// <summary>
    /// Set on each show and read by the click handler to reach the callback.
    /// </summary>
    private MessageBoxInfo info = null;
    public UILabel messageLabel;
    public GameObject _buttonTemplate;

    /// <summary>
    /// Buttons of the current layout in left-to-right order; index 0 is the one flashed on stray
    /// clicks.
    /// </summary>
    public List<UIImageButton> _buttons = new List<UIImageButton>();

    protected override void Init()
    {
        base.Init();

        // The template is blanked so it shows no sprite, and OnHover false makes the button apply
        // its now-empty normal sprite.
        UIImageButton templateButton = _buttonTemplate.GetComponent<UIImageButton>();

        templateButton.normalSprite = string.Empty;//置空模版button
        templateButton.hoverSprite = string.Empty;
        templateButton.pressedSprite = string.Empty;
        templateButton.SendMessage("OnHover", false);
    }

    protected override void OnHide()
    {
        // Clones carry sprite names, so the name comparison spares only the template.
        UIImageButton[] buttons = gameObject.GetComponentsInChildren<UIImageButton>();
        foreach (UIImageButton b in buttons)
        {
            if (b.name != _buttonTemplate.name)
            {
                // Removing clones here keeps repeated shows from stacking duplicate buttons,
                // because OnShow always creates new ones.
                DestroyImmediate(b.gameObject);
            }
        }
        base.OnHide();
    }

    protected override void OnShow()
    {
        base.OnShow();

        // A missing or wrongly typed parameter gives null through as; the box logs and hides
        // instead of showing an empty dialog.
        info = _parameterExtend as MessageBoxInfo;
        if (info == null)
        {
            Debuger.LogError("MessageBoxInfo Is Null!");
            Hide();
            return;
        }

        //背景设置
        BoxCollider myCollider = gameObject.GetComponent<BoxCollider>();
        if (myCollider == null)
        {
            myCollider = gameObject.AddComponent<BoxCollider>();
        }
        // Resized on every show to the screen's pixel size, so the collider follows resolution
        // changes.
        myCollider.size = new Vector3(Screen.width, Screen.height, 1);

        //布局
        _buttons.Clear();
        // All buttons sit at y -68, z -1; one button is centred, two sit at x -60 and 60, three at
        // -80, 0 and 80.
        switch (info.messageBoxButtons)
        {
            case MessageBoxButtons.OK:
                _buttons.Add(CloneButton(ref okButton, new Vector3(0, -68, -1), img_ok));
                break;
            case MessageBoxButtons.OKCancel:
                _buttons.Add(CloneButton(ref okButton, new Vector3(-60, -68, -1), img_ok));
                _buttons.Add(CloneButton(ref cancelButton, new Vector3(60, -68, -1), img_cancel));
                break;
            case MessageBoxButtons.IKnow:
                _buttons.Add(CloneButton(ref iknowButton, new Vector3(0, -68, -1), img_iknow));
                break;
            case MessageBoxButtons.YesNo:
                _buttons.Add(CloneButton(ref okButton, new Vector3(-60, -68, -1), img_yes));
                _buttons.Add(CloneButton(ref noButton, new Vector3(60, -68, -1), img_no));
                break;
            case MessageBoxButtons.YesNoCancel:
                _buttons.Add(CloneButton(ref okButton, new Vector3(-80, -68, -1), img_yes));
                _buttons.Add(CloneButton(ref noButton, new Vector3(0, -68, -1), img_no));
                _buttons.Add(CloneButton(ref cancelButton, new Vector3(80, -68, -1), img_cancel));
                break;
            case MessageBoxButtons.Cancel:
                _buttons.Add(CloneButton(ref okButton, new Vector3(0, -68, -1), img_cancel));
                break;
        }

        //设置文本信息
        messageLabel.text = info.Text;

        //设置模版button不显示
        NGUITools.SetActive(_buttonTemplate, false);
    }

    /// <summary>
    /// 克隆button副本
    /// </summary>
    private UIImageButton CloneButton(ref GameObject clone, Vector3 localPosition, string spriteName)
    {
        // Instantiates the template, activates it and places it under the template's parent.
        // Sprites come from spriteName plus the three state suffixes, e.g. img_ok gives its value
        // followed by _normal. If the clone lacks a UIImageButton or a child UISprite, the
        // exception is logged and null is returned.
        clone = (GameObject)Instantiate(_buttonTemplate);
        NGUITools.SetActive(clone, true);
        clone.name = spriteName;//设置克隆的selfObject的名字为button按钮名

        clone.transform.parent = _buttonTemplate.transform.parent;
        clone.transform.localPosition = localPosition;
        // Reparenting keeps the world transform, so the template's local scale is copied
        // explicitly.
        clone.transform.localScale = _buttonTemplate.transform.localScale;

        try
        {
            UIImageButton imgButton = clone.GetComponent<UIImageButton>();
            imgButton.normalSprite = spriteName + "_normal";
            imgButton.hoverSprite = spriteName + "_hover";
            imgButton.pressedSprite = spriteName + "_pressed";
            imgButton.SendMessage("OnHover", false);

            // Sizes the child sprite to the pixel size of its newly set sprite.
            imgButton.GetComponentInChildren<UISprite>().MakePixelPerfect();

            return imgButton;
        }
        catch (Exception ex)
        {
            Debuger.LogError(ex.Message);
            return null;
        }
    }

    /// <summary>
    /// 点击回调
    /// </summary>
    public override void OnClickEventEntry(GameObject clickedObj)
    {
        base.OnClickEventEntry(clickedObj);

        // Each branch calls the callback before Hide, so the callback runs while the box is still
        // shown.
        if (clickedObj.name == img_ok)
        {
            if (info.resultCallBack != null)
            {
                info.resultCallBack(DialogResult.OK);
            }
            Hide();
        }
        else if (clickedObj.name == img_cancel)
        {
            if (info.resultCallBack != null)
            {
                info.resultCallBack(DialogResult.Cancel);
            }
            Hide();
        }
        else if (clickedObj.name == img_yes)
        {
            if (info.resultCallBack != null)
            {
                info.resultCallBack(DialogResult.Yes);
            }
            Hide();
        }
        else if (clickedObj.name == img_no)
        {
            if (info.resultCallBack != null)
            {
                info.resultCallBack(DialogResult.No);
            }
            Hide();
        }
        else if (clickedObj.name == img_iknow)
        {
            if (info.resultCallBack != null)
            {
                info.resultCallBack(DialogResult.Iknow);
            }
            Hide();
        }
        else
        {
            // Any other clicked object flashes the first button; with no buttons, as in the
            // Message layout, nothing happens.
            if (_buttons.Count > 0)
            {
                StartCoroutine(OnFlash(3));
            }
        }
    }

    /// <summary>
    /// Toggles hover on the first button; each cycle is 0.1 s on and 0.1 s off, so OnFlash(3) lasts
    /// 0.6 s.
    /// </summary>
    IEnumerator OnFlash(int flashTime)
    {
        for (int i = 0; i < flashTime; i++)
        {
            _buttons[0].SendMessage("OnHover", true);
            yield return new WaitForSeconds(0.1f);
            _buttons[0].SendMessage("OnHover", false);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
