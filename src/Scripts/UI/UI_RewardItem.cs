/*
 * Fills one reward cell: a count of -1 blanks the label, and an empty icon name keeps the current
 * sprite.
 */
using UnityEngine;

public class UI_RewardItem : MonoBehaviour
{
	public UILabel rewardCount;

	public UISprite rewardIcon;

	public void SetData(int count,string icon)
	{
		if(count.Equals(-1))
		{
			rewardCount.text = string.Empty;
		}else
		{
			rewardCount.text = count.ToString();
		}
		
		if(!string.IsNullOrEmpty(icon))
		{
			rewardIcon.spriteName = icon;
		}
	}
}
