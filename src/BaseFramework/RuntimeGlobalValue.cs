/*
 * Holds static references used across the scene, such as the UI and follow cameras, plus two
 * global switches. DisableInputEvent turns UI touch input, mouse input and EasyTouch off or on
 * together and records the flag. QALevel is backed by SaveDataManager: setting it saves the level,
 * sets the pixel light count to 0, 1 or 3, and notifies the UI.
 */
using UnityEngine;

public class RuntimeGlobalValue
{	
    public static bool IsGo = true;
	public enum QualityLevel
	{
		Low = 0,
		Normal,
		High
	}

	public static UICamera MainUICamera;
	public static FollowCameraBase FollowCamera;
	public static GameObject FollowCameraObj;
	public static GameObject GlbDirLit;
	public static GameObject CharacterBaseNodeObj;
	
	public static bool isInputDisable;
	public static void DisableInputEvent(bool b)
	{
		if (MainUICamera)
		{
			MainUICamera.useTouch = !b;
			MainUICamera.useMouse = !b;
		}
		EasyTouch.SetEnabled(!b);
		isInputDisable = b;
	}

	public static QualityLevel QALevel
	{
		set
		{
			SaveDataManager.QualityLevel = (int)value;

			if (value == QualityLevel.Low)
			{
				QualitySettings.pixelLightCount = 0;
			}
			else if (value == QualityLevel.Normal)
			{
				QualitySettings.pixelLightCount = 1;
			}
			else if (value == QualityLevel.High)
			{
				QualitySettings.pixelLightCount = 3;
			}

			UIManager.UIEventNotify(UIEventType.QualityChanged, value);
		}
		get { return (QualityLevel)SaveDataManager.QualityLevel; }
	}
	
}
