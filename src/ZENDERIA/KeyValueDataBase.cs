/*
 * Stores named values of any type in a dictionary of dictionaries, the outer one keyed by the
 * generic type argument T and the inner one by name. Reads use the same T, so a value is found
 * only under the exact type it was stored with.
 */
using System;
using System.Collections.Generic;
namespace ZENDERIA
{
    /// <summary>
    /// C#通用任意类型字典
    /// 相当于Unity中“黑板”的实现
    /// </summary>
    public class KeyValueDataBase
    {
        Dictionary<Type, Dictionary<string, object>> m_dataDicDic;

        public KeyValueDataBase()
        {
            m_dataDicDic = new Dictionary<Type, Dictionary<string, object>>();
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetData<T>(string name, T data)
        {
            var theDataDic = get_or_create_dictionary<T>();
            // An existing name under the same T is overwritten.
            theDataDic[name] = data;
        }

        /// <summary>
        /// 取得数据
        /// </summary>
        /// <returns>是否获取数据成功，通过_out参数输出</returns>
        public bool GetData<T>(string name, out T _out)
        {
            // Example: after SetData<int>("hp", 5), GetData<int>("hp") returns true with 5, while
            // GetData<long>("hp") and GetData<object>("hp") return false because the type key
            // differs.
            var theDataDic = find_dictionary<T>();
            if (theDataDic != null && theDataDic.ContainsKey(name))
            {
                // The cast cannot fail, since only SetData<T> writes into the dictionary for
                // typeof(T).
                _out = (T)theDataDic[name];
                return true;
            }
            else
            {
                _out = default(T);
                return false;
            }

        }

        /// <summary>
        /// Returns null for a type that was never stored, so reads never create entries.
        /// </summary>
        private Dictionary<string, object> find_dictionary<T>()
        {
            if (m_dataDicDic.ContainsKey(typeof(T)))
            {
                return m_dataDicDic[typeof(T)];
            }
            else
            {
                return null;
            }
        }

        private Dictionary<string, object> get_or_create_dictionary<T>()
        {
            if (!m_dataDicDic.ContainsKey(typeof(T)))
            {
                m_dataDicDic[typeof(T)] = new Dictionary<string, object>();
            }
            return m_dataDicDic[typeof(T)];
        }





    }
}
