/*
 * Reads the installed package's first signing signature through Unity's Android Java bridge and
 * reduces it to that signature's Java hashCode. IsCorrect compares this value with a fixed
 * constant. OnSignatureVerifyOnline is a coroutine that posts the same value, with product and
 * device fields, to a remote check. It freezes the game behind a quit-only dialog when the reply
 * is "0" or the request fails.
 */
using UnityEngine;   
using System.Collections;   
using System;   

public class SignatureVerify
{   
	/// <summary>
	/// 检查签名是否正确(正常游戏的签名)
	/// </summary>
	/// <returns><c>true</c>, if correct was ised, <c>false</c> otherwise.</returns>
    public static bool IsCorrect()
    {
        // GetHashCode returns -1 when there are no signatures, and -1 does not equal this
        // constant, so that case yields false.
        return GetHashCode() == 1037967285;
    }

    /// <summary>   
    /// 获取当前应用签名并返回哈希值   
    /// 对比哈希值用来验证程序签名是否正确,防止破解apk包   
    /// </summary>   
    /// <returns>The hash code.</returns>   
	public static int GetHashCode()
	{   
		Debuger.Log("------------------------SignatureVerify Start------------------------------------------------");
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");   
		AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");   
		AndroidJavaObject PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");   
		string packageName = currentActivity.Call<string>("getPackageName"); 
		Debuger.Log("------------------------SignatureVerify Start-----------getPackageName = " + packageName);
		// The GET_SIGNATURES flag is read from the PackageManager class at runtime and passed as
		// the flags argument, so that the returned PackageInfo has its signatures array filled.
		int GET_SIGNATURES = PackageManager.GetStatic<int>("GET_SIGNATURES");   
		AndroidJavaObject packageInfo = PackageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);   
		AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");   

		Debuger.Log("Signatures = " + signatures);
		Debuger.Log("Signatures.Length = " + signatures.Length);
		if (signatures != null && signatures.Length > 0)
		{
			// Only the first signature is used, and the value is Java's Signature.hashCode, not a
			// C# hash.
			int code = signatures[0].Call<int>("hashCode");
			return code;
		}   
		return -1;   
	}

	/// <summary>
	/// 验证签名是否正确（游戏内部）
	/// </summary>
	public static IEnumerator OnSignatureVerifyOnline()
	{
		// One frame passes before the form is built and sent.
		yield return null;
		//（在线验证）如果返回0 先显示“你使用的是盗版游戏” 只有“确定按钮” 点击“确定”游戏退出
		string url = "http://cert.example:7474/interface/cert.jsp";      
		WWWForm form = new WWWForm();
		form.AddField("proid", JavaCommunication.Instance.PRODUCT_ID);
		form.AddField("chnid", "0");
		form.AddField("verid", "1.0.0");
		form.AddField("imei", JavaCommunication.Instance.GetIMEI);
		form.AddField("imsi", "-1");
		form.AddField("cert", GetHashCode().ToString());

		WWW w = new WWW(url, form);
		while (!w.isDone)
		{
			yield return null;
		}

		bool isPiracy = false; //是否是盗版
		// A transport error is treated the same as a "0" body. Any other trimmed reply counts as a
		// pass.
		if (string.IsNullOrEmpty(w.error))
		{
			isPiracy = w.text.Trim() == "0";
		}
		else
		{
			isPiracy = true;
		}
		
		if (isPiracy)
		{
			// Setting timeScale to 0 stops gameplay while the tip is shown. The tip's only button
			// quits the application.
			Time.timeScale = 0;
			UI_TipFrame.ShowTip("提示", "您使用的是盗版游戏", 1, (btn) =>
			{
				Application.Quit();
				Time.timeScale = 0;
			});
		}
		else
		{
			Debuger.Log("验证通过");
		}


	}
	
	
}
