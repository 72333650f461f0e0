/*
 * Holds one row of the pet level table and converts it to and from JSON-shaped data. The
 * UpgradeFoods dictionary is stored as two parallel lists: FoodType holds PetFoodData.FoodType
 * member names and FoodCount holds amounts. Deserialize zips the two lists back into the
 * dictionary by index. Scalar fields are overwritten only when their keys are present.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// 宠物等级表：某只宠物在某一等级的模型、升到下一级所需的食物、升到该级时是否进化
    /// </summary>
    [Serializable]
    public class PetLevelProData : IDataCell
    {
        /// <summary>
        /// 宠物ID
        /// </summary>
        public int PetID;

        /// <summary>
        /// 等级
        /// </summary>
        public int PetLevel;

        /// <summary>
        /// 到达该等级时进化（可选进化技能），0 为不进化
        /// </summary>
        public int Evolve;

        /// <summary>
        /// 该等级的模型预制名
        /// </summary>
        public string Model = string.Empty;

        /// <summary>
        /// 升到下一级需要喂的食物 Key 食物种类  Value 数量
        /// </summary>
        public Dictionary<PetFoodData.FoodType, int> UpgradeFoods = new Dictionary<PetFoodData.FoodType, int>();

        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();

            ht["PetID"] = PetID;
            ht["PetLevel"] = PetLevel;
            ht["Evolve"] = Evolve;
            ht["Model"] = Model;
            // Types and counts are appended in the same loop, which keeps index i of each list on
            // the same food.
            ArrayList types = new ArrayList();
            ArrayList counts = new ArrayList();
            foreach (KeyValuePair<PetFoodData.FoodType, int> kv in UpgradeFoods)
            {
                types.Add(kv.Key.ToString());
                counts.Add(kv.Value);
            }
            ht["FoodType"] = types;
            ht["FoodCount"] = counts;

            return ht;
        }

        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            if (ht.ContainsKey("PetID"))
            {
                PetID = Utility.StringToInt32(ht["PetID"].ToString(), 0);
            }
            if (ht.ContainsKey("PetLevel"))
            {
                PetLevel = Utility.StringToInt32(ht["PetLevel"].ToString(), 0);
            }
            if (ht.ContainsKey("Evolve"))
            {
                // Evolve is read as an integer. 0, which is also the default passed here and the
                // field's initial value, means no evolution at this level.
                Evolve = Utility.StringToInt32(ht["Evolve"].ToString(), 0);
            }
            if (ht.ContainsKey("Model"))
            {
                Model = Utility.StringToString(ht["Model"].ToString(), string.Empty);
            }
            //UpgradeFoods
            if (ht.ContainsKey("FoodType") && ht.ContainsKey("FoodCount"))
            {
                ArrayList arrType = ht["FoodType"] as ArrayList;
                ArrayList arrCount = ht["FoodCount"] as ArrayList;
                if (arrType != null && arrCount != null)
                {
                    // Entries are added without clearing UpgradeFoods, and a repeated food name
                    // keeps its later count. Example: FoodType [Apple, Milk] with FoodCount [5, 2]
                    // gives {Apple: 5, Milk: 2}.
                    for (int i = 0; i < arrType.Count; i++)
                    {
                        PetFoodData.FoodType type = Utility.StringToEnum<PetFoodData.FoodType>(arrType[i].ToString(), PetFoodData.FoodType.Apple);
                        UpgradeFoods[type] = Utility.StringToInt32(arrCount[i].ToString(), 0);
                    }
                }
            }

            // Returns this same instance after filling it.
            return this;
        }
    }
}
