/*
 * Gives one shared instance whose excuteSql passes a raw SQL string, with no bound parameters,
 * straight to DBManager.Instance.execute and returns its rows unchanged.
 */
using System.Collections.Generic;

namespace Ixvovik
{
    /// <summary>Runs a service's own SQL on the databases.</summary>
    public class DataStoreSinge
    {
        /// <summary>
        /// Created on first access of Instance and reused afterwards.
        /// </summary>
        private static DataStoreSinge _instance;
        public static DataStoreSinge Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataStoreSinge();
                }
                return _instance;
            }
        }

        public List<Dictionary<string, object>> excuteSql(string sql)
        {
            return DBManager.Instance.execute(sql);
        }
    }
}
