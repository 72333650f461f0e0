using System;
using System.Collections;

namespace GameCommon
{
    /// <summary>
    /// 配置表一行数据的基类
    /// 每行在表文件里是一个 JSON 对象，由子类的 Deserialize 读出字段，SerializeTable 写回
    /// </summary>
    [Serializable]
    public abstract class IDataCell
    {
        /// <summary>
        /// 序列化成为Hashtable
        /// </summary>
        public abstract Hashtable SerializeTable();

        /// <summary>
        /// 由一行的 JSON 文本读出字段
        /// </summary>
        protected abstract IDataCell Deserialize(string json);

        /// <summary>
        /// 是否全部为默认值（默认值的参数不写入关卡文件）
        /// </summary>
        public virtual bool IsDefault
        {
            get { return false; }
        }

        /// <summary>
        /// 供 DataFileManager / LMAssets 读入一行数据
        /// </summary>
        public IDataCell FromJson(string json)
        {
            return Deserialize(json);
        }
    }
}
