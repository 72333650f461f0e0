/*
 * Plays a comic sequence that advances on clicks. Cartoons holds the groups, and each group's
 * children are pictures carrying TweenAlpha and/or TweenPosition components. Update counts clicks:
 * the first click on a picture starts the PlayTween coroutine, and the second calls EndTween,
 * which snaps the picture to its final state and moves to the next child. When a group runs out of
 * children the next group is activated. Once the index passes the last group, the panel closes and
 * raises IsPlayCartoon. OnHide rewinds every tween so that a later OnShow starts from the
 * beginning.
 */
using System.Collections;
using UnityEngine;

public class UI_Cartoon : UIBase
{
    #region Inspect
    public GameObject[] Cartoons;

    public UISprite Black;
    #endregion

    protected override void OnHide()
    {
        base.OnHide();
        for (int i = 0; i < Cartoons.Length; i++)
        {
            for (int j = 0; j < Cartoons[i].transform.childCount; j++)
            {
                // Unity objects convert to false when missing, so pictures without a given tween
                // are skipped. Each tween that is found is put back to its from value and
                // disabled.
                if (GetTweenAlpha(i, j))
                {
                    Cartoons[i].transform.GetChild(j).GetComponent<UISprite>().alpha = GetTweenAlpha(i, j).from;
                    GetTweenAlpha(i, j).enabled = false;
                }
                if (GetTweenPosition(i, j))
                {
                    Cartoons[i].transform.GetChild(j).transform.localPosition = GetTweenPosition(i, j).from;
                    GetTweenPosition(i, j).enabled = false;
                }
            }
        }
        // After the rewind, the second picture of the first group is forced transparent and the
        // first picture's alpha tween is re-enabled.
        Cartoons[0].transform.GetChild(1).GetComponent<UISprite>().alpha = 0;
        GetTweenAlpha(0, 0).enabled = true;


    }
    protected override void OnShow()
    {
        base.OnShow();
        // Black is made 20 units larger than the screen in each dimension, and its BoxCollider is
        // resized to match, so it spans the whole view at any screen size.
        Black.width = (int)NGUITools.screenSize.x + 20;
        Black.height = (int)NGUITools.screenSize.y + 20;
        Black.GetComponent<BoxCollider>().size = new Vector3(Black.width, Black.height, 1);

        currentPic = 0;
        currentCartoon = 0;
        clickCount = 0;
        ShowCratoon();

    }

    /// <summary>
    /// currentCartoon indexes Cartoons and currentPic indexes the children of the current group.
    /// clickCount is 1 while a picture is playing and is reset to 0 by EndTween.
    /// </summary>
    int currentPic = 0, currentCartoon = 0, clickCount = 0;
    ePlayType playType = ePlayType.AlphaFirst;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            clickCount++;
            // The group change is checked before the play type is chosen, so ReturnType sees the
            // new group with currentPic 0. When currentCartoon reaches Cartoons.Length,
            // ShowCratoon deactivates every group and PlayTween then closes the panel.
            if (currentPic > Cartoons[currentCartoon].transform.childCount - 1)
            {
                currentCartoon++;
                currentPic = 0;
                ShowCratoon();
            }

            playType = ReturnType();
            if (clickCount == 1)
            {
                // The coroutine is started by name so that EndTween can stop it with StopCoroutine
                // using the same string.
                StartCoroutine("PlayTween");
            }
            else if (clickCount == 2)
            {
                EndTween();
            }
        }


    }

    IEnumerator PlayTween()
    {
        if (currentCartoon == Cartoons.Length)
        {
            UIManager.Instance.CloseUI("UI_Cartoon");
            UIManager.UIEventNotify(UIEventType.IsPlayCartoon, SaveDataManager.CGFlag == 0);
            
        }
        else
        {
            GameObject tmp = Cartoons[currentCartoon];
            // The waits only pace the second tween of the two-step types. A second click can stop
            // the coroutine mid-wait, and EndTween then snaps both tweens, so a tween that had not
            // started still ends at its to value.
            if (playType == ePlayType.Both)
            {
                GetTweenAlpha(currentCartoon, currentPic).PlayForward();
                GetTweenPosition(currentCartoon, currentPic).PlayForward();
                yield return new WaitForSeconds(2);
            }
            else if (playType == ePlayType.AlphaFirst)
            {
                GetTweenAlpha(currentCartoon, currentPic).PlayForward();
                yield return new WaitForSeconds(2);
                GetTweenPosition(currentCartoon, currentPic).PlayForward();
                yield return new WaitForSeconds(2);
            }
            else if (playType == ePlayType.PositionFirst)
            {
                GetTweenPosition(currentCartoon, currentPic).PlayForward();
                yield return new WaitForSeconds(2);
                GetTweenAlpha(currentCartoon, currentPic).PlayForward();
                yield return new WaitForSeconds(2);
            }
            else if (playType == ePlayType.PositionOnly)
            {
                GetTweenPosition(currentCartoon, currentPic).PlayForward();
                yield return new WaitForSeconds(2);
            }
            else if (playType == ePlayType.AlphaOnly)
            {
                GetTweenAlpha(currentCartoon, currentPic).PlayForward();
                yield return new WaitForSeconds(2);
            }
        }
    }

    void EndTween()
    {
        StopCoroutine("PlayTween");
        // This uses the to values, the opposite of OnHide, so the picture looks finished whether
        // or not its tweens had run.
        if (GetTweenAlpha(currentCartoon, currentPic))
        {
            Cartoons[currentCartoon].transform.GetChild(currentPic).GetComponent<UISprite>().alpha =
                GetTweenAlpha(currentCartoon, currentPic).to;
            GetTweenAlpha(currentCartoon, currentPic).enabled = false;
        }
        if (GetTweenPosition(currentCartoon, currentPic))
        {
            Cartoons[currentCartoon].transform.GetChild(currentPic).transform.localPosition =
                GetTweenPosition(currentCartoon, currentPic).to;
            GetTweenPosition(currentCartoon, currentPic).enabled = false;
        }

        currentPic++;
        clickCount = 0;

    }
    public void ShowCratoon()
    {
        for (int i = 0; i < Cartoons.Length; i++)
        {
            if (i == currentCartoon)
            {
                Cartoons[i].SetActive(true);
            }
            else
            {
                Cartoons[i].SetActive(false);
            }
        }
    }
    public enum ePlayType
    {
        AlphaOnly,
        PositionOnly,
        AlphaFirst,
        PositionFirst,
        Both,
        Null

    }
    /// <summary>
    /// Returns a fixed schedule per picture. For example, group 0 picture 1 gives Both and group 1
    /// picture 2 gives AlphaOnly. Group 0 pictures beyond index 3, and any group past 2, return
    /// Null, which matches no branch in PlayTween, so nothing animates.
    /// </summary>
    public ePlayType ReturnType()
    {

        if (currentCartoon == 0)
        {
            if (currentPic == 0)
            {
                return ePlayType.PositionOnly;
            }
            else if (currentPic == 1)
            {
                return ePlayType.Both;
            }
            else if (currentPic == 2)
            {
                return ePlayType.PositionOnly;
            }
            else if (currentPic == 3)
            {
                return ePlayType.AlphaFirst;
            }
        }
        else if (currentCartoon == 1)
        {
            if (currentPic == 0)
            {
                return ePlayType.AlphaFirst;
            }
            else
            {
                return ePlayType.AlphaOnly;
            }
        }
        else if (currentCartoon == 2)
        {
            return ePlayType.AlphaOnly;
        }

        return ePlayType.Null;
    }
    TweenAlpha GetTweenAlpha(int i, int j)
    {
        return Cartoons[i].transform.GetChild(j).GetComponent<TweenAlpha>();
    }
    TweenPosition GetTweenPosition(int i, int j)
    {
        return Cartoons[i].transform.GetChild(j).GetComponent<TweenPosition>();
    }
}
