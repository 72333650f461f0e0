/*
 * Holds one row of the pet food table: the food kind, its display name and description, the
 * currency it is bought with, and its price. SerializeTable writes the two enums as their member
 * names and the other fields as they are. Deserialize parses the same keys back, overwriting only
 * the fields whose keys are present and leaving the field initializers otherwise.
 */
using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 宠物食物表（食物ID 即 FoodType 的值，从 1 开始）
    /// </summary>
    [Serializable]
    public class PetFoodData : IDataCell
    {
        /// <summary>
        /// 食物种类（数值与存档的食物ID、奖励发放的食物ID一致）
        /// </summary>
        public enum FoodType
        {
            /// <summary>
            /// 苹果
            /// </summary>
            Apple = 1,
            /// <summary>
            /// 西瓜
            /// </summary>
            Watermelon = 2,
            /// <summary>
            /// 牛奶
            /// </summary>
            Milk = 3,
            /// <summary>
            /// 饼干
            /// </summary>
            Cooky = 4,
            /// <summary>
            /// 树叶
            /// </summary>
            Leaf = 5,
            /// <summary>
            /// 沙丁鱼
            /// </summary>
            Sardine = 6,
            /// <summary>
            /// 牡丹虾
            /// </summary>
            Prawn = 7,
        }

        /// <summary>
        /// 购买货币
        /// </summary>
        public enum CostType
        {
            /// <summary>
            /// 金币
            /// </summary>
            Coin = 1,
            /// <summary>
            /// 钻石
            /// </summary>
            Diamond = 2,
        }

        /// <summary>
        /// 食物种类
        /// </summary>
        public FoodType FType = FoodType.Apple;

        /// <summary>
        /// 名字
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// 介绍
        /// </summary>
        public string Description = string.Empty;

        /// <summary>
        /// 购买货币
        /// </summary>
        public CostType CType = CostType.Coin;

        /// <summary>
        /// 价格
        /// </summary>
        public int Price;

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            // FType and CType are written as member names rather than numbers, so the numeric
            // values that match save and reward food IDs do not appear in this data.
            ht["FType"] = FType.ToString();
            ht["Name"] = Name;
            ht["Description"] = Description;
            ht["CType"] = CType.ToString();
            ht["Price"] = Price;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("FType"))
            {
                // Apple is both the default passed here and the field's initial value, so a row
                // with no FType key reads as Apple.
                FType = Utility.StringToEnum<FoodType>(ht["FType"].ToString(), FoodType.Apple);
            }
            if (ht.ContainsKey("Name"))
            {
                Name = Utility.StringToString(ht["Name"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("Description"))
            {
                Description = Utility.StringToString(ht["Description"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("CType"))
            {
                // Coin is likewise both the default passed to the parse and the initializer.
                CType = Utility.StringToEnum<CostType>(ht["CType"].ToString(), CostType.Coin);
            }
            if (ht.ContainsKey("Price"))
            {
                // Price is parsed from the value's text with 0 as the default, and the result is
                // stored without any range check.
                Price = Utility.StringToInt32(ht["Price"].ToString(), 0);
            }

            return this;
        }
    }
}
