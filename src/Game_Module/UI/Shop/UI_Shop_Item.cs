/*
 * Drives one tile of the shop screen. The owning shop code fills the tile through the Set methods:
 * sprites, an optional 3D model, price offset, price and quantity, food type and SDK id. A click
 * on the tile's background then routes into one purchase path. Items with an SDK id of 0 or more
 * go through the platform purchase callback for coin or diamond packs, and the rest pay in-game
 * currency for blood or food. Every purchase method reads the fields stored by SetMoney,
 * SetShopType and SetSDKBuyID, so those must be set before a click for the right amount to be
 * charged and granted.
 */
using UnityEngine;
using System;
using GameCommon;

public class UI_Shop_Item : MonoBehaviour
{
    #region  商城的数据
    /// <summary>
    /// 数据模板
    /// </summary>

    [System.Serializable]
    public class UI_Shop2_ItemData
    {
        public string mImgTitle;//图片标题
        /// <summary>
        /// The HideConditional attributes on the two icon fields below key off this flag with
        /// opposite values. The inspector therefore offers either a sprite name or a prefab for the
        /// icon, not both.
        /// </summary>
        public bool mIsImg;

        [HeavyDutyInspector.HideConditional("mIsImg", true)]
        public string mImgIcon;
        [HeavyDutyInspector.HideConditional("mIsImg", false)]
        public GameObject mImgIconObj;

        public UI_Shop.UI_Shop2_Type mShopType;

        public string mImgNum;//数量
        public float mPriceOffset;
        public string mImgMoney;//图片货币

        public enum MoneyType
        {
            RMB,//人名币
            Diamond,//钻石
            Coin,//金币
        }

        public MoneyType mMoneyType;
        public int mMoneyPayNum;//花费多少钱
        public int mMoneyBuyNum;//一次购买多少个

        /// <summary>
        /// Defaults to -1. OnClickEvent sends an item down the SDK purchase path only when its own
        /// id, set through SetSDKBuyID, is above -1.
        /// </summary>
        public int mSDKBuyID = -1;//SDK购买道具的id

        /// <summary>
        /// The inspector shows or hides this field depending on mShopType, because only food items
        /// use it.
        /// </summary>
        [HeavyDutyInspector.HideConditional("mShopType", 3)]
        public PetFoodData.FoodType mFoodType = PetFoodData.FoodType.Apple;
    }
    #endregion

    #region 角色精灵Item

    /// <summary>
    /// 标题
    /// </summary>
    [SerializeField]
    private UISprite mSpriteTitle;

    /// <summary>
    /// 购买的物品图片
    /// </summary>
    [SerializeField]
    private UISprite mSpriteIcon;

    /// <summary>
    /// 购买的物品后面的数量图片
    /// </summary>
    [SerializeField]
    private UISprite mSpriteCount;

    /// <summary>
    /// 打折偏移的图片
    /// </summary>
    [SerializeField]
    private UISprite mSpritePriceOffset;

    /// <summary>
    /// 偏移多少
    /// </summary>
    [SerializeField]
    private UILabel mLabelPriceOffset;

    /// <summary>
    /// 花费多少购买
    /// </summary>
    [SerializeField]
    private UISprite mSpriteMoney;



    /// <summary>
    /// 购买时候的数值相关
    /// </summary>
    private int mMoneyPayNum; //购买花费的钱数字
    /// <summary>
    /// This is the quantity granted per purchase. On success it is added to the food, blood,
    /// diamond or coin count.
    /// </summary>
    private int mMoneyBuyNum; //购买数量
    private float mBuyOffset;//图片的便宜力度

    private UI_Shop2_ItemData.MoneyType mMoneyType;//货币类型

    /// <summary>
    /// Write-only. It toggles just the first child under the icon sprite, which is where
    /// SetGameObject puts its model. With no child it does nothing.
    /// </summary>
    public bool mGameObjectVisible 
    {
        set
        {
            if (mSpriteIcon.transform.childCount > 0)
            {
                mSpriteIcon.transform.GetChild(0).gameObject.active = value;
            }
        }
    }

    //商店类型
    private UI_Shop.UI_Shop2_Type mShopType;
    /// <summary>
    /// Holds the name of the prefab passed to SetGameObject, not the name of its clone. DoBuyBlood
    /// passes it to the success popup.
    /// </summary>
    private string mGameObjectName;
    public void SetShopType(UI_Shop.UI_Shop2_Type mShopType)
    {
        this.mShopType = mShopType;
    }

    /// <summary>
    /// 标题图片
    /// </summary>
    /// <param name="img"></param>
    public void SetTitle(string img)
    {
        mSpriteTitle.spriteName = img;
        mSpriteTitle.MakePixelPerfect();
        // MakePixelPerfect first resets the sprite to its native size. The 1.5x scale in _2xSize
        // therefore applies to native size each time and does not compound over repeated calls.
        _2xSize(mSpriteTitle);
    }

    public void SetIcon(string img)
    {
        mSpriteIcon.spriteName = img;
        mSpriteIcon.MakePixelPerfect();
        _2xSize(mSpriteIcon);
        // Removes a model left by an earlier SetGameObject so the sprite shows alone. Only the
        // first child is destroyed, and Unity completes the destroy at the end of the frame.
        if (mSpriteIcon.transform.childCount > 0)
        {
            GameObject.Destroy(mSpriteIcon.transform.GetChild(0).gameObject);
        }
    }

    public void SetGameObject(GameObject obj)
    {
        if (obj != null)
        {
            mSpriteIcon.spriteName = null;
            GameObject tmp = Instantiate(obj) as GameObject;
            tmp.transform.parent = mSpriteIcon.transform;
            tmp.transform.localPosition = Vector3.zero;
            tmp.transform.rotation = Quaternion.identity;
            // Position and rotation are reset so the clone sits centred on the icon. It is then
            // scaled to 360 on each axis in the icon's local space.
            tmp.transform.localScale = new Vector3(360, 360, 360);
            // This runs after parenting so that the NGUI panel lookup made for each particle child
            // finds the panel above this item.
            SetParticleLayer(tmp);
            mGameObjectName = obj.name;
        }
    }

    //设置粒子的层
    private void SetParticleLayer(GameObject tmp)
    {
        // Walks the whole hierarchy depth first and recurses into every child, with or without a
        // ParticleSystem. The root object passed in is not itself checked. Each ParticleSystem
        // found gets an Art_ParticleRenderQ pointed at the item's UIPanel.
        int count = tmp.transform.childCount;
        for(int i=0;i<count;i++)
        {
            Transform child = tmp.transform.GetChild(i);
            ParticleSystem particle = child.GetComponent<ParticleSystem>();

            if (particle != null)
            {
                Art_ParticleRenderQ rq = particle.gameObject.AddComponent<Art_ParticleRenderQ>();
                rq.panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
            }

            SetParticleLayer(child.gameObject);

        }
    }
    /// <summary>
    /// This is the food kind that DoBuyFood credits and logs. It stays Apple unless SetFoodType is
    /// called.
    /// </summary>
    PetFoodData.FoodType mFoodType = PetFoodData.FoodType.Apple;
    public void SetFoodType(PetFoodData.FoodType type)
    {
        mFoodType = type;
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="img"></param>
    public void SetCount(string img)
    {
        mSpriteCount.spriteName = img;
        mSpriteCount.MakePixelPerfect();
        _2xSize(mSpriteCount);
    }

    //设置偏移量
    public void SetPriceOffset(float offset)
    {
        // The discount badge shows only for an offset above 0. The label is filled even when
        // hidden, so an offset of 0.8 shows "0.8".
        NGUITools.SetActive(mSpritePriceOffset.gameObject, offset > 0);
        mLabelPriceOffset.text = offset.ToString();
        mBuyOffset = offset;
    }

    //设置购买物品的信息
    public void SetMoney(string img, int pay, int buycount, UI_Shop_Item.UI_Shop2_ItemData.MoneyType mMoneyType)
    {
        mSpriteMoney.spriteName = img;
        mSpriteMoney.MakePixelPerfect();
        _2xSize(mSpriteMoney);

        mMoneyBuyNum = buycount;
        mMoneyPayNum = pay;
        this.mMoneyType = mMoneyType;
    }

    /// <summary>
    /// SDK接入的sid.、
    /// </summary>
    private int mSDKBuyID = -1;

    public void SetSDKBuyID(int mBuyID)
    {
        mSDKBuyID = mBuyID;
    }
    #endregion

    /// <summary>
    /// 设置物品的是否显示
    /// </summary>
    /// <param name="isVisible"></param>
    private void SetGameObjectVisible(bool isVisible)
    {
        // The item must sit under a UI_Shop_Dispatcher, because the result of FindInParents is
        // used without a null check.
        UI_Shop_Dispatcher dispatcher = NGUITools.FindInParents<UI_Shop_Dispatcher>(this.gameObject);
        dispatcher.SetGameObjectVisible(isVisible);
    }


    /// <summary>
    /// These are the result codes delivered to the JavaCommunication.Purchase callbacks in
    /// DoBuyDiamond and DoBuyCoin.
    /// </summary>
    private const int RESULT_BUY_SUCCESS = 1;//购买成功
    private const int RESULT_BUY_FAIL = 2;//购买失败
    private const int RESULT_BUY_CANCEL = 3;//购物取消

    /// <summary>
    /// 点击购买
    /// </summary>
    /// <param name="obj"></param>
    public void OnClickEvent(GameObject obj)
    {
        // Only the tile's background sprite starts a purchase. The SDK id picks the pair of
        // methods to call, and each method checks mShopType itself, so at most one of the pair
        // acts.
        if (obj.name.Equals("0_Sprite_Bg"))
        {
            if (mSDKBuyID > -1)
            {
                DoBuyCoin();
                DoBuyDiamond();
            }
            else {
                DoBuyBlood();
                DoBuyFood();
            }
        }
    }

    /// <summary>
    /// 购买鱼粮
    /// </summary>
    private void DoBuyFood()
    {
        // Coin items pay through GameFlow.Pay with code 1 and Diamond items with code 2. Any other
        // money type leaves isBuySuccess false, so nothing is granted. RecordDoBuyFood runs
        // whether or not payment succeeded.
        if (mShopType == UI_Shop.UI_Shop2_Type.Food)
        {
            bool isBuySuccess = false;

            if (mMoneyType == UI_Shop_Item.UI_Shop2_ItemData.MoneyType.Coin)
            {
                isBuySuccess = GameFlow.Pay(1, mMoneyPayNum);
            }
            else if (mMoneyType == UI_Shop_Item.UI_Shop2_ItemData.MoneyType.Diamond)
            {
                isBuySuccess = GameFlow.Pay(2, mMoneyPayNum);
            }

            if (isBuySuccess == true)
            {
                UI_BuySuccess.ShowImg(mSpriteIcon.spriteName, mMoneyBuyNum, null);
                PetAssetManager.Instance.FoodCountChanged(mFoodType, mMoneyBuyNum, false);

                UIManager.UIEventNotify(UIEventType.UpdataCoinData,true);
                UI_Statistics.RecordPurchase(mFoodType, mMoneyBuyNum,mMoneyPayNum);
            }

            UI_Statistics.RecordDoBuyFood(mFoodType);
        }
    }

    /// <summary>
    /// 购买血
    /// </summary>
    private void DoBuyBlood()
    {
        if (mShopType == UI_Shop.UI_Shop2_Type.Blood)
        {
            // Blood always pays with code 2, the same code DoBuyFood uses for Diamond, whatever
            // mMoneyType holds.
            if (GameFlow.Pay(2, mMoneyPayNum) == true)
            {
                // The dispatcher hides the shop's objects while the success popup plays. The
                // popup's callback shows them again.
                SetGameObjectVisible(false);
                SaveDataManager.BloodCount += mMoneyBuyNum;
                int index = GetIndexInParent()+1;
                UIManager.UIEventNotify(UIEventType.UpdataCoinData,true);
                UI_BuySuccess.ShowGameObject(mMoneyBuyNum, mGameObjectName, () =>
                {
                    SetGameObjectVisible(true);
                },null);
                UI_Statistics.RecordDoBuyBlood("点击购买{0}钻体力次数",mMoneyPayNum);
                UI_Statistics.RecordUserFirstTimePayGoods(string.Format("{0}体力",mMoneyBuyNum));
                JavaCommunication.Instance.OnTDItemPurchase("购买体力", mMoneyBuyNum, mMoneyPayNum);
            }
        }
    }

    /// <summary>
    /// Returns this item's position among the direct children of the nearest UIGrid above it; for
    /// example, the third child gives 2. If the item is not a direct child, it falls back to 0, the
    /// same value as the first slot.
    /// </summary>
    private int GetIndexInParent()
    {
        UIGrid grid = NGUITools.FindInParents<UIGrid>(this.gameObject);

        int count = grid.transform.childCount;
        for (int i = 0; i < count;i++)
        {
            if (grid.transform.GetChild(i).gameObject == this.gameObject)
            {
                return i;
            }
        }

        return 0;
    }


    /// <summary>
    /// 购买钻石
    /// </summary>
    private void DoBuyDiamond()
    {
        if (mShopType == UI_Shop.UI_Shop2_Type.Diamond)
        {
            // The result arrives through the callback as 1, 2 or 3, and only 1 grants diamonds.
            // Any other code skips all three branches but still reaches RecordPay.
            JavaCommunication.Instance.Purchase(mSDKBuyID,(o) =>
             {
                 if (o == RESULT_BUY_SUCCESS)
                 {
                     SaveDataManager.DiamondCount += mMoneyBuyNum;
                     UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                     UI_BuySuccess.ShowImg(mSpriteIcon.spriteName, mMoneyBuyNum, null);
                     UI_Statistics.RecordDoBuyDiamond("点击购买{0}元灵石成功次数", mMoneyPayNum);
                     UI_Statistics.RecordUserFirstTimePayTime();
                     UI_Statistics.RecordUserFirstTimePayPoint(string.Format("{0}元灵石",mMoneyPayNum));
                     UI_Statistics.RecordUserFirstTimePayGoods(string.Format("{0}灵石",mMoneyBuyNum));

                     JavaCommunication.Instance.OnTDVirtualChargeSuccess();
                 }
                 else if (o == RESULT_BUY_FAIL)
                 {
                     UI_TipFrame.ShowTip("提示", "支付失败", 1, null);
                     UI_Statistics.RecordDoBuyDiamond("点击购买{0}元灵石失败次数", mMoneyPayNum);
                 }
                 else if (o == RESULT_BUY_CANCEL)
                 {
                     UI_TipFrame.ShowTip("提示", "支付取消", 1, null);
                     UI_Statistics.RecordDoBuyDiamond("取消购买{0}元灵石次数", mMoneyPayNum);
                 }

                 // This runs for every result code, outside the branches. The result code fills
                 // two of its arguments, and the last argument is "1#" followed by the operator
                 // id.
                 JavaCommunication.Instance.RecordPay(mMoneyPayNum.ToString(), "YOUR_PAY_APP_ID", mSDKBuyID.ToString(), o.ToString(), o.ToString(), "1#" + JavaCommunication.Instance.GetOperatorId);
             });

            // This sits after Purchase returns, not inside the callback, so it is recorded for
            // every click, whatever result arrives later.
            JavaCommunication.Instance.OnTDVirtualChargeRequest("购买钻石", mMoneyPayNum, mMoneyBuyNum);
            UI_Statistics.RecordDoBuyDiamond("点击购买{0}元灵石次数",mMoneyPayNum);
        }
    }

    //购买金币
    private void DoBuyCoin()
    {
        // Follows the same flow as DoBuyDiamond but credits CoinCount. Unlike the diamond path,
        // its success branch records no first-time paid goods entry.
        if (mShopType == UI_Shop.UI_Shop2_Type.Coin)
        {
            JavaCommunication.Instance.Purchase(mSDKBuyID, (o) => {
                if (o == RESULT_BUY_SUCCESS)
                {
                    SaveDataManager.CoinCount += mMoneyBuyNum;

                    UIManager.UIEventNotify(UIEventType.UpdataCoinData, true);
                    UI_BuySuccess.ShowImg(mSpriteIcon.spriteName, mMoneyBuyNum, null);
                    UI_Statistics.RecordDoBuyCoin("点击购买{0}元金币成功次数",mMoneyPayNum);
                    UI_Statistics.RecordUserFirstTimePayTime();
                    UI_Statistics.RecordUserFirstTimePayPoint(string.Format("{0}元金币", mMoneyPayNum));

                    JavaCommunication.Instance.OnTDVirtualChargeSuccess();
                }
                else if (o == RESULT_BUY_FAIL)
                {
                    UI_TipFrame.ShowTip("提示", "支付失败", 1, null);
                    UI_Statistics.RecordDoBuyCoin("点击购买{0}元金币失败次数", mMoneyPayNum);
                }
                else if (o == RESULT_BUY_CANCEL)
                {
                    UI_TipFrame.ShowTip("提示", "支付取消", 1, null);
                    UI_Statistics.RecordDoBuyCoin("取消购买{0}元金币次数",mMoneyPayNum);
                }

                JavaCommunication.Instance.RecordPay(mMoneyPayNum.ToString(), "YOUR_PAY_APP_ID", mSDKBuyID.ToString(), o.ToString(), o.ToString(), "1#"+JavaCommunication.Instance.GetOperatorId);
            });

            JavaCommunication.Instance.OnTDVirtualChargeRequest("购买金币", mMoneyPayNum, mMoneyBuyNum);
            UI_Statistics.RecordDoBuyCoin("点击购买{0}元金币次数",mMoneyPayNum);
        }
    }

    /// <summary>
    /// Scales both dimensions by 1.5 and truncates to int, so 101x64 becomes 151x96.
    /// </summary>
    private void _2xSize(UISprite sprite)
    {
        sprite.height = (int)(sprite.height * 1.5f);
        sprite.width = (int)(sprite.width * 1.5f);
    }
}
