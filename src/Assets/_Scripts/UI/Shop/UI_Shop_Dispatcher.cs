/*
 * Each time it is enabled, creates one mItem child under the grid for every mItemData entry, names
 * it by its index in order, configures its UI_Shop_Item from that entry and repositions the grid.
 * Disabling or destroying removes all of those children, so every enable rebuilds the list from
 * scratch.
 */
using System;
using UnityEngine;

public class UI_Shop_Dispatcher : MonoBehaviour
{
    [SerializeField]
    private UIGrid mGrid;

    [SerializeField]
    private GameObject mItem;

    [SerializeField]
    private UI_Shop_Item.UI_Shop2_ItemData[] mItemData;

    private void OnEnable()
    {
        int id = 0;

        foreach (var item in mItemData)
        {
            GameObject obj = NGUITools.AddChild(mGrid.gameObject, mItem);
            obj.name = (id++).ToString();
            var script = obj.GetComponent<UI_Shop_Item>();
            script.SetShopType(item.mShopType);
            script.SetFoodType(item.mFoodType);
            script.SetSDKBuyID(item.mSDKBuyID);
            script.SetCount(item.mImgNum);
            // An entry shows either a sprite icon or a prefab object, never both.
            if (item.mIsImg) 
            {
                script.SetIcon(item.mImgIcon);
            }
            else
            {
                script.SetGameObject(item.mImgIconObj);
            }
            script.SetMoney(item.mImgMoney, item.mMoneyPayNum, item.mMoneyBuyNum, item.mMoneyType);
            script.SetPriceOffset(item.mPriceOffset);
            script.SetTitle(item.mImgTitle);

        }

        mGrid.Reposition();
    }

    private void OnDisable()
    {
        Clear();
    }

    private void OnDestroy()
    {
        Clear();
    }

    public void SetGameObjectVisible(bool isVisible)
    {
        // Every grid child must carry a UI_Shop_Item component here.
        for (int i = 0, length = mGrid.transform.childCount; i < length; i++)
        {
            UI_Shop_Item obj = mGrid.GetChild(i).GetComponent<UI_Shop_Item>();
            obj.mGameObjectVisible = isVisible;
        }
    }

    private void Clear()
    {
        for (int i = 0, length = mGrid.transform.childCount; i < length; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same while
            // this loop runs.
            UnityEngine.Object.Destroy(mGrid.transform.GetChild(i).gameObject);
        }
    }
}
