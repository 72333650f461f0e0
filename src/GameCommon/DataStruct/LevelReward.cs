/*
 * Links a level id to a reward id with a float weight, and converts the three fields to and from a
 * Hashtable or JSON text. All three keys are always written. On reading, a missing key keeps its
 * zero value, and each present value is parsed from its string form.
 */
using UnityEngine;
using System;
using System.Collections;

namespace GameCommon
{
    [Serializable]
    public class LevelReward : IDataCell
    {

        public int LevelID;

        public int RewardID;

        public float Weight;

        public override Hashtable SerializeTable()
        {
          Hashtable table = new Hashtable();
          table["LevelID"] = LevelID;
          table["RewardID"] = RewardID;
          table["Weight"] = Weight;
          return table;
        }


        protected override IDataCell Deserialize(string json)
        {
            Hashtable data = MiniJSON_ForGC.JsonDecode(json) as Hashtable;
            if (data.ContainsKey("LevelID"))
            {
                LevelID = Utility.StringToInt32(data["LevelID"].ToString(), 0);
            }
            if (data.ContainsKey("RewardID"))
            {
                RewardID = Utility.StringToInt32(data["RewardID"].ToString(), 0);
            }
            if (data.ContainsKey("Weight"))
            {
                Weight = Utility.StringToSingle(data["Weight"].ToString(), 0f);
            }
            return this;
		}
	}
}
