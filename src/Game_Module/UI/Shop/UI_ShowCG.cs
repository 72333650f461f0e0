/*
 * Plays an opening cutscene in which three textures from CGPhotoNameList fade in and out in turn.
 * Three narration labels then fade in and out, a white overlay appears, and the UI closes itself.
 * The coroutines are started and stopped by name so clicks can cancel them. A background click
 * skips to the next picture, or closes the UI once all three pictures have played. On hide, if the
 * saved CGFlag is 0, the IsPlayCartoon event is raised and the flag is set to 1, so later hides
 * skip it while the flag stays 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UI_ShowCG : UIBase {
	/// <summary>
	/// WaitForAside_Tmp types these three lines out one character at a time.
	/// </summary>
	private const string firstStr = "哥哥说，书中的世界里，有一个神奇的娃娃。";
	private const string secondStr = "对着娃娃许愿，就可以实现美好的愿望。";
	private const string thirdStr = "可愿望，那是什么呢。。。"; 

	public UITexture CGPhoto;
	TweenAlpha ta;
	/// <summary>
	/// Index of the picture currently showing, from 0 to 3. Reaching 3 ends the picture phase, and
	/// nothing in this class sets it back to 0.
	/// </summary>
	int SoftCg;
	public UISprite Aside;
	public UISprite RefeshWhite;
	public UILabel AsideOne;
	public UILabel AsideTwo;
	public UILabel AsideThree;

	int index;
	public List<Texture2D> CGPhotoNameList = new List<Texture2D> ();
	
	protected override void OnShow()
	{
		base.OnShow ();

		StartCoroutine ("ControlAlpha");
	}

	/// <summary>
	/// Each picture fades to opaque over 1s and holds until 2.5s, then fades out over 2s. That
	/// makes 4.5s per image and 13.5s for all three. CGPhotoNameList needs at least three textures.
	/// Restarting once SoftCg is already 3 skips the loop and goes straight to the narration.
	/// </summary>
	IEnumerator ControlAlpha()
	{
		while (SoftCg < 3) {
			CGPhoto.mainTexture = CGPhotoNameList[SoftCg];

			ta = TweenAlpha.Begin(CGPhoto.gameObject, 1.0f, 1.0f);
			yield return new WaitForSeconds(2.5f);

			TweenAlpha.Begin(CGPhoto.gameObject, 2.0f, 0.0f);
			yield return new WaitForSeconds(2.0f);

			SoftCg ++;
		}

		if (SoftCg >= 3) {
			CGPhoto.gameObject.SetActive(false);
			StartCoroutine ("WaitForAside");
		}
	}


	public override void OnClickEventEntry(GameObject clickedObj)
	{
        if (clickedObj.name == "ReturnButton")
        {
			StopCoroutine("WaitForAside");
			StopCoroutine("ControlAlpha");

			UIManager.Instance.CloseUI ("UI_ShowCG", true);
		} else if(clickedObj.name == "Background"){
			// A skip hides the image at once and advances the index before restarting. On the
			// third picture this makes SoftCg 3, so the restarted coroutine moves straight on to
			// WaitForAside.
			if(SoftCg < 3){
				StopCoroutine("ControlAlpha");

				CGPhoto.alpha = 0.0f;
				SoftCg ++;
				
				StartCoroutine ("ControlAlpha");
			} else{
				UIManager.Instance.CloseUI("UI_ShowCG", true);
			}
		}
	}

	/// <summary>
	/// Zero-length tweens force the labels transparent. They then fade in 1s apart and, after a
	/// 1.6s hold, fade out in the same order. The white overlay shows 6.85s after the start, and
	/// the UI closes 0.5s after that.
	/// </summary>
	IEnumerator WaitForAside()
	{
		float alphaDuration = 1.0f;

		TweenAlpha.Begin(Aside.gameObject, 0.25f, 1.0f);

		TweenAlpha.Begin(AsideOne.gameObject, 0, 0);
		TweenAlpha.Begin (AsideTwo.gameObject, 0, 0);
		TweenAlpha.Begin (AsideThree.gameObject, 0, 0);
		yield return new WaitForSeconds (0.25f);

		TweenAlpha.Begin(AsideOne.gameObject, alphaDuration, 1.0f);
		yield return new WaitForSeconds (1.0f);
		
		TweenAlpha.Begin (AsideTwo.gameObject, alphaDuration, 1.0f);
		yield return new WaitForSeconds (1.0f);

		TweenAlpha.Begin (AsideThree.gameObject, alphaDuration, 1.0f);
		yield return new WaitForSeconds (1.6f);

		TweenAlpha.Begin(AsideOne.gameObject, alphaDuration, 0);
		yield return new WaitForSeconds (1.0f);
		
		TweenAlpha.Begin (AsideTwo.gameObject, alphaDuration, 0);
		yield return new WaitForSeconds (1.0f);
		
		TweenAlpha.Begin (AsideThree.gameObject, alphaDuration, 0);
		yield return new WaitForSeconds (1.0f);

		RefeshWhite.gameObject.SetActive(true);
		yield return  new WaitForSeconds ( 0.5f);
		
		UIManager.Instance.CloseUI ("UI_ShowCG", true);
	}

	IEnumerator WaitForAside_Tmp() {
		TweenAlpha.Begin (Aside.gameObject, 1.0f, 1.0f);
		
		yield return new WaitForSeconds (0.5f);
		
		UILabel label_first = Aside.transform.GetChild (0).GetComponent<UILabel> ();
		UILabel label_second = Aside.transform.GetChild (1).GetComponent<UILabel> ();
		UILabel label_third = Aside.transform.GetChild (2).GetComponent<UILabel> ();
		
		for (index = 0; index < firstStr.Length; index++) {
			yield return new WaitForSeconds (0.1f);
			label_first.text = getStrByIndex (label_first.text, firstStr, index);
		}
		
		for (index = 0; index < secondStr.Length; index++) {
			yield return new WaitForSeconds (0.1f);
			label_second.text = getStrByIndex (label_second.text, secondStr, index);
		}
		
		for (index = 0; index < thirdStr.Length; index++) {
			yield return new WaitForSeconds (0.1f);
			label_third.text = getStrByIndex (label_third.text, thirdStr, index);
		}
		
		yield return new WaitForSeconds (1.0f);
		
		RefeshWhite.gameObject.SetActive(true);
		
		yield return  new WaitForSeconds ( 0.5f);
		
		UIManager.Instance.CloseUI ("UI_ShowCG", true);
	}

	/// <summary>
	/// Appends the character at index of str to curStr; for example, "ab" with index 2 of "abcd"
	/// gives "abc". An empty source returns an empty string rather than throwing.
	/// </summary>
	string getStrByIndex(string curStr, string str, int index) {
		if (str.Length <= 0) {
			return string.Empty;
		}
		
		return curStr + str.Substring (index, 1);
	}
	
	/// <summary>
	/// UI销毁函数
	/// </summary>
	protected override void OnHide()
	{
		base.OnHide();
		// Only the narration coroutine is stopped here. The picture loop is stopped only by the
		// return button.
		StopCoroutine ("WaitForAside");

		if(SaveDataManager.CGFlag == 0)
		{
			UIManager.UIEventNotify(UIEventType.IsPlayCartoon, true);
			SaveDataManager.CGFlag = 1;
		}
	}
}
