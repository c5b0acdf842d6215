using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;
using UnityEngine;

namespace Ixvovik
{
    /// <summary>
    /// The player's tables as the local services see them. A sync is {update:[{tbl,data}], delete:[{tbl,data}]} where
    /// data is one row, its columns in table order joined by '|' (the row classes' ToString). Each row is written to
    /// (or deleted from) that table of the player database by its primary key; once Ready, each change is sent as the
    /// event named after the table with (table name, DataStoreEventType, the row as column name to value).
    /// </summary>
    public class DataStore
    {
        private static DataStore _instance;
        /// <summary>
        /// Created on first access; every caller shares the one schema cache and Ready flag.
        /// </summary>
        public static DataStore Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataStore();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Schema of one table; columns and types run in parallel by column position, and keys
        /// holds the primary-key column names.
        /// </summary>
        private class TableInfo
        {
            public List<string> columns = new List<string>();
            public List<string> keys = new List<string>();
            public List<string> types = new List<string>();
        }

        /// <summary>
        /// Keyed by table name and filled by GetTable on first use, so a table skipped by
        /// InitPlayerTables is still read on demand.
        /// </summary>
        private Dictionary<string, TableInfo> _tables = new Dictionary<string, TableInfo>();
        private bool _ready;

        public List<Dictionary<string, object>> Query(string sql, params object[] options)
        {
            return DBManager.Instance.execute(sql, options);
        }

        /// <summary>Reads the columns and keys of the player tables.</summary>
        public void InitPlayerTables()
        {
            _tables.Clear();
            // Walks enum values from 0 up to the table_count sentinel, so each index below it must
            // map to a table name.
            for (PlayerDBTableNameIndex i = 0; i < PlayerDBTableNameIndex.table_count; i++)
            {
                GetTable(PlayerDBTableNames.GetTableName(i));
            }
        }

        /// <summary>From now on changes are sent as table events.</summary>
        public void Ready()
        {
            _ready = true;
        }

        public void Reset()
        {
            _ready = false;
            _tables.Clear();
        }

        public void handleDataSync(JsonData sync)
        {
            // Before Ready is called, syncs are stored silently with no events.
            Apply(sync, _ready);
        }

        /// <summary>Writes the sync without sending table events.</summary>
        public void NotRefreshhandleDataSync(JsonData sync)
        {
            Apply(sync, false);
        }

        private void Apply(JsonData sync, bool notify)
        {
            if (sync == null || !sync.IsObject)
            {
                return;
            }
            // Within one sync, all updates are applied before any delete.
            foreach (string part in new[] { "update", "delete" })
            {
                if (!sync.ContainsKey(part) || sync[part] == null || !sync[part].IsArray)
                {
                    continue;
                }
                JsonData rows = sync[part];
                for (int i = 0; i < rows.Count; i++)
                {
                    string tbl = (string)rows[i]["tbl"];
                    Dictionary<string, object> row = part == "update" ? Write(tbl, (string)rows[i]["data"]) : Delete(tbl, (string)rows[i]["data"]);
                    if (notify && row != null)
                    {
                        // The table name is both the event name and the first argument; row is the
                        // stored row for an update, or the removed row for a delete.
                        EventDispatcher.SendEvent(tbl, tbl, part == "update" ? DataStoreEventType.Update : DataStoreEventType.Delete, row);
                    }
                }
            }
        }

        private TableInfo GetTable(string tbl)
        {
            TableInfo info;
            if (_tables.TryGetValue(tbl, out info))
            {
                return info;
            }
            // An unknown table yields no rows, so null is returned and nothing is cached, and each
            // later call queries it again.
            List<Dictionary<string, object>> cols = DBManager.Instance.execute("PRAGMA player.table_info(" + tbl + ")");
            if (cols == null || cols.Count == 0)
            {
                return null;
            }
            info = new TableInfo();
            foreach (Dictionary<string, object> c in cols)
            {
                info.columns.Add((string)c["name"]);
                // Uppercased so Parse's checks against "INTEGER" and "REAL" match however the type
                // was declared; any other declared type gets "" for an empty field.
                info.types.Add(Convert.ToString(c["type"]).ToUpperInvariant());
                if (Convert.ToInt32(c["pk"]) > 0)
                {
                    info.keys.Add((string)c["name"]);
                }
            }
            // With no primary key, every column acts as a key, so a row is matched only when all
            // of its values match.
            if (info.keys.Count == 0)
            {
                info.keys.AddRange(info.columns);
            }
            _tables[tbl] = info;
            return info;
        }

        /// <summary>Splits a '|' row; numbers become int or double, an empty field is 0 in a number column, else "".</summary>
        private object[] Parse(TableInfo info, string tbl, string data)
        {
            // A null row becomes one empty field, so it passes the count check only for a
            // one-column table; "5|abc|" splits into three fields, the last one empty.
            string[] fields = (data ?? string.Empty).Split('|');
            if (fields.Length != info.columns.Count)
            {
                Debug.LogError(string.Format("DataStore: {0} has {1} columns, the row has {2}: {3}", tbl, info.columns.Count, fields.Length, data));
                return null;
            }
            object[] values = new object[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                int n;
                double d;
                if (fields[i].Length == 0)
                {
                    values[i] = info.types[i] == "INTEGER" ? (object)0 : info.types[i] == "REAL" ? (object)0.0 : string.Empty;
                }
                else if (int.TryParse(fields[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                {
                    values[i] = n;
                }
                else if (double.TryParse(fields[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    values[i] = d;
                }
                else
                {
                    values[i] = fields[i];
                }
            }
            return values;
        }

        /// <summary>
        /// Adds one quoted key=? clause per key column and the matching value to args in the same
        /// order, so the placeholders line up; keys id and uid give "id"=? AND "uid"=?.
        /// </summary>
        private string KeyCondition(TableInfo info, object[] values, List<object> args)
        {
            List<string> parts = new List<string>();
            foreach (string key in info.keys)
            {
                parts.Add("\"" + key + "\"=?");
                args.Add(values[info.columns.IndexOf(key)]);
            }
            return string.Join(" AND ", parts);
        }

        private Dictionary<string, object> Find(string tbl, TableInfo info, object[] values)
        {
            List<object> args = new List<object>();
            string where = KeyCondition(info, values, args);
            // Reads the row back as stored, so events carry the database's values rather than the
            // parsed ones; returns the first match or null.
            List<Dictionary<string, object>> rows = DBManager.Instance.execute("SELECT * FROM player." + tbl + " WHERE " + where, args.ToArray());
            return rows != null && rows.Count > 0 ? rows[0] : null;
        }

        // The row's values in the player table's column order, or null (logged) for an unknown table or bad data.
        private object[] Values(string tbl, string data, out TableInfo info)
        {
            info = GetTable(tbl);
            if (info == null)
            {
                Debug.LogError("DataStore: no player table " + tbl);
                return null;
            }
            return Parse(info, tbl, data);
        }

        private Dictionary<string, object> Write(string tbl, string data)
        {
            TableInfo info;
            object[] values = Values(tbl, data, out info);
            if (values == null)
            {
                return null;
            }
            // Quotes each column and binds every value, so a row whose key already exists replaces
            // the old one; columns a, b, c give ("a","b","c") VALUES (?,?,?).
            string sql = string.Format("INSERT OR REPLACE INTO player.{0} ({1}) VALUES ({2})", tbl, "\"" + string.Join("\",\"", info.columns) + "\"", string.Join(",", Enumerable.Repeat("?", values.Length)));
            // A null result from execute counts as failure; the caller then gets null and sends no
            // event.
            if (DBManager.Instance.execute(sql, values) == null)
            {
                Debug.LogError("DataStore: update failed: " + tbl + " " + data);
                return null;
            }
            return Find(tbl, info, values);
        }

        private Dictionary<string, object> Delete(string tbl, string data)
        {
            TableInfo info;
            object[] values = Values(tbl, data, out info);
            if (values == null)
            {
                return null;
            }
            // Read before the DELETE so the event can carry the row's last stored values.
            Dictionary<string, object> row = Find(tbl, info, values);
            List<object> args = new List<object>();
            string where = KeyCondition(info, values, args);
            DBManager.Instance.execute("DELETE FROM player." + tbl + " WHERE " + where, args.ToArray());
            // If nothing matched, the event still carries the parsed values under their column
            // names.
            if (row == null)
            {
                row = new Dictionary<string, object>();
                for (int i = 0; i < values.Length; i++)
                {
                    row[info.columns[i]] = values[i];
                }
            }
            return row;
        }
    }
}
