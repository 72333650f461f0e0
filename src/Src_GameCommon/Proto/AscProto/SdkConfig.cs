/*
 * Configuration row of string settings, copied one key at a time into a Hashtable and read back
 * from JSON. SerializeTable writes each field under its own name, and Deserialize reads the same
 * keys back. A field keeps its current value when its key is absent and becomes string.Empty when
 * its value is empty. The MMDatas, DXDatas and LTDatas properties build a new list on every read,
 * so changes made to a returned list are not stored back in the string fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// SDK配置表
    /// </summary>
    [Serializable]
    public class SdkConfig : IDataCell
    {
        /// <summary>
        /// APPID
        /// </summary>
        public string APPID = string.Empty;

        /// <summary>
        /// AppKey
        /// </summary>
        public string APPKEY = string.Empty;

        /// <summary>
        /// 移动基地代码
        /// </summary>
        public string mmjifeidaima = string.Empty;

        /// <summary>
        /// An empty code string gives an empty list rather than a list holding one empty entry,
        /// while "a,,b" gives three entries because Split keeps empty parts.
        /// </summary>
        public List<string> MMDatas
        {
            get
            {
                if (mmjifeidaima != string.Empty)
                {
                    return new List<string>(mmjifeidaima.Split(','));
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        ///   "电信基地代码"
        /// </summary>
        public string DxData = string.Empty;

        public List<string> DXDatas
        {
            get
            {
                if (mmjifeidaima != string.Empty)
                {
                    return new List<string>(DxData.Split(','));
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// "联通基地代码"
        /// </summary>
        public string LTData = string.Empty;

        public List<string> LTDatas
        {
            get
            {
                if (mmjifeidaima != string.Empty)
                {
                    return new List<string>(LTData.Split(','));
                }
                else
                {
                    return new List<string>();
                }
            }
        }

        /// <summary>
        ///   电信机房
        /// </summary>
        public string dxChn = string.Empty;

        /// <summary>
        ///   计费开关
        /// </summary>
        public string BillingFlag = string.Empty;

        public string ifStartLayer = string.Empty;

        public string firmName = string.Empty;

        /// <summary>
        ///  战神赛开关
        /// </summary>
        public string arena = string.Empty;

        public string tkDataKey = string.Empty;

        public string tkDataID = string.Empty;

        public string pushFalg = string.Empty;

        public string wxkey = string.Empty;

        /// <summary>
        /// Keys match the field names that Deserialize looks up, so a new field needs an entry in
        /// both methods to survive a round trip.
        /// </summary>
        public override Hashtable SerializeTable()
        {
            Hashtable ht = new Hashtable();
            //APPID
            ht["APPID"] = APPID;
            //APPKEY
            ht["APPKEY"] = APPKEY;
            //移动基地代码
            ht["mmjifeidaima"] = mmjifeidaima;
            //电信基地代码
            ht["DxData"] = DxData;
            //联通基地代码
            ht["LTData"] = LTData;
            //电信机房
            ht["dxChn"] = dxChn;
            //计费开关
            ht["BillingFlag"] = BillingFlag;
            ht["ifStartLayer"] = ifStartLayer;
            ht["firmName"] = firmName;
            ht["arena"] = arena;
            ht["tkDataKey"] = tkDataKey;
            ht["tkDataID"] = tkDataID;
            ht["pushFalg"] = pushFalg;
            ht["wxkey"] = wxkey;
            return ht;
        }

        /// <summary>
        /// JsonDecode must yield a Hashtable for the lookups below. Each present value is turned
        /// into text with ToString and then passed through StringToString, which returns
        /// string.Empty for empty text. An empty entry therefore clears the field, while a missing
        /// one leaves it unchanged.
        /// </summary>
        protected override IDataCell Deserialize(string json)
        {
            Hashtable ht = MiniJSON_ForGC.JsonDecode(json) as Hashtable;

            //APPID
            if (ht.ContainsKey("APPID"))
            {
                APPID = Utility.StringToString(ht["APPID"].ToString(), string.Empty);
            }
            //APPKEY
            if (ht.ContainsKey("APPKEY"))
            {
                APPKEY = Utility.StringToString(ht["APPKEY"].ToString(), string.Empty);
            }
            //移动基地代码
            if (ht.ContainsKey("mmjifeidaima"))
            {
                mmjifeidaima = Utility.StringToString(ht["mmjifeidaima"].ToString(), string.Empty);
            }
            //电信机房
            if (ht.ContainsKey("dxChn"))
            {
                // dxChn is read before DxData although it is written after it; the order has no
                // effect because each key is read on its own.
                dxChn = Utility.StringToString(ht["dxChn"].ToString(), string.Empty);
            }
            //"电信基地代码"
            if (ht.ContainsKey("DxData"))
            {
                DxData = Utility.StringToString(ht["DxData"].ToString(), string.Empty);
            }
            //"联通基地代码"  计费点
            if (ht.ContainsKey("LTData"))
            {
                LTData = Utility.StringToString(ht["LTData"].ToString(), string.Empty);
            }
            //计费开关
            if (ht.ContainsKey("BillingFlag"))
            {
                BillingFlag = Utility.StringToString(ht["BillingFlag"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("ifStartLayer"))
            {
                ifStartLayer = Utility.StringToString(ht["ifStartLayer"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("firmName"))
            {
                firmName = Utility.StringToString(ht["firmName"].ToString(), string.Empty);
            }
            //战神赛开关
            if (ht.ContainsKey("arena"))
            {
                arena = Utility.StringToString(ht["arena"].ToString(), string.Empty);
            }

            if (ht.ContainsKey("tkDataKey"))
            {
                tkDataKey = Utility.StringToString(ht["tkDataKey"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("tkDataID"))
            {
                tkDataID = Utility.StringToString(ht["tkDataID"].ToString(), string.Empty);
            }
            //推送
            if (ht.ContainsKey("pushFalg"))
            {
                // Read and written under the key "pushFalg" exactly as spelled, so the JSON data
                // has to use that spelling.
                pushFalg = Utility.StringToString(ht["pushFalg"].ToString(), string.Empty);
            }
            if (ht.ContainsKey("wxkey"))
            {
                wxkey = Utility.StringToString(ht["wxkey"].ToString(), string.Empty);
            }
            
            // Returns the same instance it filled, so repeated calls on one object overwrite only
            // the keys each JSON string contains.
            return this;
        }
    }
}
