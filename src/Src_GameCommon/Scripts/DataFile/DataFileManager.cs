/*
 * Loads configuration tables by name and keeps each parsed table in memory. GetData checks _cache
 * and, on a miss or a type mismatch, calls LoadTable, which gets text through LoadFileFunc and
 * builds one row per JSON array element. The result is cached and a copy is returned. If
 * LoadFileFunc is unset, the table loads empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCommon
{
    /// <summary>
    /// 配置表管理
    /// 表文件的文本由游戏通过 LoadFileFunc 提供（GameFlow 设为 FileAssets.LoadFile），
    /// 文本是 JSON 数组，每个元素是一行，由行类型自己的 Deserialize 读出。
    /// 每张表按名字只解析一次，GetData 每次返回一个新的列表（行对象共用）。
    /// </summary>
    public class DataFileManager
    {
        private static DataFileManager _Instance;

        public static DataFileManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new DataFileManager();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// 按表名取表文件文本，取不到时返回空串
        /// </summary>
        public Func<string, string> LoadFileFunc;

        /// <summary>
        /// Keyed by table name only and stored untyped. Asking for a cached name with a different T
        /// makes the cast yield null, so the table reloads and replaces the entry.
        /// </summary>
        private Dictionary<string, IList> _cache = new Dictionary<string, IList>();

        /// <summary>
        /// 取一张表的所有行
        /// </summary>
        public List<T> GetData<T>(string name) where T : IDataCell, new()
        {
            IList cached;
            List<T> rows = null;
            if (_cache.TryGetValue(name, out cached))
            {
                rows = cached as List<T>;
            }
            if (rows == null)
            {
                rows = LoadTable<T>(name);
                // The result is cached even when LoadTable returned an empty list after an error,
                // so a failed table is not retried until ClearCache removes it.
                _cache[name] = rows;
            }
            return new List<T>(rows);
        }

        /// <summary>
        /// 丢弃一张表的缓存，下次 GetData 时重新读文件
        /// </summary>
        public void ClearCache(string name)
        {
            _cache.Remove(name);
        }

        private List<T> LoadTable<T>(string name) where T : IDataCell, new()
        {
            List<T> rows = new List<T>();

            string text = LoadFileFunc != null ? LoadFileFunc(name) : null;
            if (string.IsNullOrEmpty(text))
            {
                Debuger.LogError("DataFileManager: table " + name + " not found or empty");
                return rows;
            }

            ArrayList list = MiniJSON_ForGC.JsonDecode(text) as ArrayList;
            if (list == null)
            {
                Debuger.LogError("DataFileManager: table " + name + " is not a json array");
                return rows;
            }

            for (int i = 0; i < list.Count; i++)
            {
                T cell = new T();
                // The element was already decoded with the array, so it is encoded back to a JSON
                // string because FromJson takes text.
                cell.FromJson(MiniJSON_ForGC.JsonEncode(list[i]));
                rows.Add(cell);
            }
            return rows;
        }
    }
}
