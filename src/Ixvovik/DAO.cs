/*
 * Turns database rows, each a column-name-to-value dictionary, into T objects through
 * InitWithAttributes. GetById and GetAllInfos read the tables that DBListManager.Init preloaded
 * and cache the built objects in static dictionaries. They therefore need that Init first and
 * never see later database changes. The condition and SQL methods query DBManager.execute on every
 * call and cache nothing. Static fields are separate for each T, so every element type has its own
 * caches.
 */
using Ixvovik;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Ixvovik
{
    /// <summary>
    /// 数据访问层.
    /// </summary>
    /// <typeparam name="T">.</typeparam>
    public class DAO<T> where T : SqlDataBase, new()
    {
        /// <summary>
        /// Holds at most one entry, keyed by T's type name, since GetById is the only writer and
        /// always uses that key.
        /// </summary>
        private static Dictionary<string, Dictionary<int, T>> TableTDDictionary = new Dictionary<string, Dictionary<int, T>>();
        /// <summary>
        /// Keyed by the table name the caller passes, so one T can cache several tables.
        /// </summary>
        private static Dictionary<string, List<T>> TableListDic = new Dictionary<string, List<T>>();
        /// <summary>
        /// 根据表名获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static T GetById(int id)
        {
            // The table read has T's class name, so DAO<Recharge> reads "Recharge". The first call
            // indexes the whole table by its id column, and later calls are dictionary lookups.
            Dictionary<int, T> tables = new Dictionary<int, T>();
            T info = new T();
            // TryGetValue sets its out argument to null on a miss. A null here means the table has
            // not been indexed yet, and a missing id below likewise returns null.
            DAO<T>.TableTDDictionary.TryGetValue(typeof(T).Name, out tables);
            if (tables != null)
            {
                tables.TryGetValue(id, out info);
                return info;
            }
            else
            {
                tables = new Dictionary<int, T>();
                List<Dictionary<string, object>> result;
                // Expects a table named after T to be in GameDataObjct.
                DBListManager.GameDataObjct.TryGetValue(typeof(T).Name, out result);
                for (int i = 0; i < result.Count; i++)
                {
                    T item = new T();
                    item.InitWithAttributes(result[i]);
                    // Ids go through Convert.ToInt32, so integer and numeric-text ids both work;
                    // on a repeated id the first row is kept and the repeat is logged.
                    if (!tables.ContainsKey(Convert.ToInt32(result[i]["id"])))
                    {
                        tables.Add(Convert.ToInt32(result[i]["id"]), item);
                    }
                    else
                    {
                        Debug.LogError("SameKey:" + Convert.ToInt32(result[i]["id"]));
                    }
                }
                DAO<T>.TableTDDictionary.Add(typeof(T).Name, tables);
                tables.TryGetValue(id, out info);
                return info;
            }
        }
        /// <summary>
        /// 返回所有表的信息.
        /// </summary>
        /// <param name="tableName">表名.</param>
        /// <returns>List.</returns>
        public static List<T> GetAllInfos(string tableName)
        {
            // A cached table comes back as a new list each time, so callers may add or remove
            // items freely, but the T objects are shared, and edits to them change the cache.
            List<T> lists = new List<T>();
            DAO<T>.TableListDic.TryGetValue(tableName, out lists);
            if (lists != null)
            {
                List<T> backLists = new List<T>();
                for (int i = 0; i < lists.Count; i++)
                {
                    backLists.Add(lists[i]);
                }
                return backLists;
            }
            lists = new List<T>();
            List<Dictionary<string, object>> ary;
            DBListManager.GameDataObjct.TryGetValue(tableName, out ary);
            // A table that was not preloaded returns null and is not cached, so each later call
            // looks it up again.
            if (ary == null)
            {
                return null;
            }
            for (int i = 0; i < ary.Count; i++)
            {
                T item = new T();
                item.InitWithAttributes(ary[i]);
                lists.Add(item);
            }
            DAO<T>.TableListDic.Add(tableName, lists);
            return new List<T>(lists);
        }
        /// <summary>
        /// 获取符合条件的第一条数据.
        /// </summary>
        /// <param name="tableName">表名.</param>
        /// <param name="options">条件.</param>
        /// <returns>T.</returns>
        public static T GetInfoWithCondition(string tableName, params object[] options)
        {
            // Options alternate column and value: ("type", 4, "group", 1) on table Recharge gives
            // "select * from Recharge where type=4 and group=1". Values are inserted as text
            // without quoting, so string values must carry their own quotes, and an odd count
            // fails the assertion.
            Assert.Be(options.Length % 2 == 0, "[DAO GetInfoFromTable] options error.");
            string s = string.Empty;
            for (int i = 0; i < options.Length; i += 2)
            {
                if (i != 0)
                {
                    s += " and ";
                }
                s += options[i] + "=" + options[i + 1];
            }
            string sql = string.Format("select * from {0} where {1}", tableName, s);
            T t = GetInfoWithSql(sql);
            return t;
        }
        /// <summary>
        /// 获取符合条件的所有数据.
        /// </summary>
        /// <param name="tableName">表名.</param>
        /// <param name="options">条件.</param>
        /// <returns>List.</returns>
        public static List<T> GetInfosWithCondition(string tableName, params object[] options)
        {
            // Builds the same where clause as GetInfoWithCondition, but every matching row is
            // returned.
            Assert.Be(options.Length % 2 == 0, "[DAO GetInfoFromTable] options error.");
            string s = string.Empty;
            for (int i = 0; i < options.Length; i += 2)
            {
                if (i != 0)
                {
                    s += " and ";
                }
                s += options[i] + "=" + options[i + 1];
            }
            string sql = string.Format("select * from {0} where {1}", tableName, s);
            List<T> t = GetInfosWithSql(sql);
            return t;
        }
        
        /// <summary>
        /// 执行sql返回单行記录 .
        /// </summary>
        /// <param name="sql">.</param>
        /// <returns>T.</returns>
        public static T GetInfoWithSql(string sql)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");
            List<Dictionary<string, object>> result = DBManager.Instance.execute(sql);
            // Only the first row is used; no rows gives null.
            if (result.Count == 0)
            {
                return null;
            }
            T item = new T();
            item.InitWithAttributes(result[0]);
            return item;
        }

        /// <summary>
        /// 执行sql返回多行記录 .
        /// </summary>
        /// <param name="sql">.</param>
        /// <returns>T.</returns>
        public static List<T> GetInfosWithSql(string sql)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");
            List<Dictionary<string, object>> result = DBManager.Instance.execute(sql);
            // No rows gives null here, not an empty list, unlike GetInfosWithSqlPrepare.
            if (result.Count == 0)
            {
                return null;
            }
            List<T> list = new List<T>();
            for (int i = 0; i < result.Count; i++)
            {
                T item = new T();
                item.InitWithAttributes(result[i]);
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// 带参数执行sql返回单行记录 .sql用?号表示参数 options用对应的值.
        /// </summary>
        /// <param name="sql">.</param>
        /// <param name="options">.</param>
        /// <returns>T.</returns>
        public static T GetInfoWithSqlPrepare(string sql, params object[] options)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");
            // The "?" placeholders bind to options by position, so values need no quoting, e.g.
            // "select * from Recharge where type=?" with 4.
            List<Dictionary<string, object>> result = DBManager.Instance.execute(sql, options);
            if (result.Count == 0)
            {
                return null;
            }
            T item = new T();
            item.InitWithAttributes(result[0]);
            return item;
        }

        /// <summary>
        /// 带参数执行sql返回多行记录 .sql用?号表示参数 options用对应的值.
        /// </summary>
        /// <param name="sql">.</param>
        /// <param name="options">.</param>
        /// <returns>T.</returns>
        public static List<T> GetInfosWithSqlPrepare(string sql, params object[] options)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");
            List<Dictionary<string, object>> result = DBManager.Instance.execute(sql, options);
            // No rows gives an empty list here.
            List<T> list = new List<T>();
            for (int i = 0; i < result.Count; i++)
            {
                T item = new T();
                item.InitWithAttributes(result[i]);
                list.Add(item);
            }
            return list;
        }

    }
}
