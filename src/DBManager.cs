/*
 * Opens the game's SQLite data database through a DBSession, attaches the player database under
 * the alias player, and runs SQL for the rest of the game. Init chooses file names from the
 * network mode and the _encrpted flag, and builds paths under a root that is either the hot-update
 * data path or streaming assets. On Android and iOS it first copies the files to a writable
 * folder. Open then opens the main file and attaches the player file, and execute and
 * executeUpdate share that session until OnDestroy closes it.
 */
using Ixvovik;
using System.Collections.Generic;
using UnityEngine;

public class DBManager : MonoBehaviour
{
    public static DBManager Instance
    {
        get
        {
            if (GameRoot.Instance != null)
            {
                return GameRoot.Instance.dbManager;
            }
            else
            {
                return null;
            }
        }
    }

    private DBSession _session;

    private string _dataDBName;
    private string _systemDBPath;
    private string _systemPlayerPath;
    private string _playerDBDir;
    private string _playerDBName;

    // 根目录（包括windows，android等不同的浏览器根目录）
    private string _rootPath;

    /// <summary>
    /// 加密标志 0为base.db 1为base_lock.db
    /// </summary>
    private int _encrpted = 1;

    // main数据库 加密密码
    private string _password = string.Empty;

    private void Awake()
    {

    }

    /// <summary>
    /// Must run before execute or executeUpdate, since it creates _session. Paths are joined by
    /// plain concatenation, so data names carry a leading slash: root "X" plus "/DB/data_lock.db"
    /// gives "X/DB/data_lock.db".
    /// </summary>
    public void Init()
    {
        // 声明session类
        _session = new DBSession();
        Debug.Log("*-> DBManager->Init");
        // 替换成热更路径
        if (CommonConstants.isHotUpdata)
        {
            _rootPath = Util.DataPath;
        }
        else
        {
            _rootPath = Application.streamingAssetsPath;
        }
        // 给数据库名附值
        if (GameRoot.netStatVersion == 1)
        {
            _dataDBName = CommonConstants.NET_DATA_DB;
        }
        else if (_encrpted == 0)
        {
            _dataDBName = CommonConstants.SINGLE_DATA_DB;
        }
        else if (_encrpted == 1)
        {
            _dataDBName = CommonConstants.SINGLE_DATA_DB_LOCK;
        }
        // This is the default player name, replaced by the lock name when _encrpted is 1.
        _playerDBName = CommonConstants.PLAYER_DB;
        // 给密码附值
        if (_encrpted == 1)
        {
            _password = CommonConstants.PASSWORD;
            _playerDBName = CommonConstants.PLAYER_DB_LOCK;
        }
        // 组织数据库路径
        _systemDBPath = _rootPath + _dataDBName;
        // 用于记录玩家数据库存贮路径
        _systemPlayerPath = _rootPath + "/DB/" + _playerDBName;
        // 组织数据库路径
        _playerDBDir = _rootPath + "/DB/";
        // android路径要特殊处理
        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (CommonConstants.isHotUpdata)
            {
                if (!System.IO.Directory.Exists(_rootPath + "/DB"))
                {
                    // 创建数据库数据存储目录
                    System.IO.Directory.CreateDirectory(_rootPath + "/DB");
                }
                // 组织数据库路径
                _systemDBPath = _rootPath + _dataDBName;
                // 拷贝数据库文件
                CopyFileFromStreamingAssetsToPersistentDataPath(_dataDBName);
                // 组织数据库路径
                _playerDBDir = _rootPath + "/DB/";
                _systemPlayerPath = _rootPath + "/DB/" + _playerDBName;
                // 拷贝数据库文件
                if (!System.IO.File.Exists(_systemPlayerPath))
                {
                    CopyFileFromStreamingAssetsToPersistentDataPath("/DB/" + _playerDBName);
                }
            }
            else
            {
                // 目录不存在
                if (!System.IO.Directory.Exists(Application.persistentDataPath + "/DB"))
                {
                    // 创建数据库数据存储目录
                    System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/DB");
                }

                // 组织数据库路径
                _systemDBPath = Application.persistentDataPath + _dataDBName;
                // 拷贝数据库文件
                CopyFileFromStreamingAssetsToPersistentDataPath(_dataDBName);

                // 组织数据库路径
                _playerDBDir = Application.persistentDataPath + "/DB/";
                _systemPlayerPath = Application.persistentDataPath + "/DB/" + _playerDBName;
                // 拷贝数据库文件
                if (!System.IO.File.Exists(Application.persistentDataPath + "/DB/" + _playerDBName))
                {
                    CopyFileFromStreamingAssetsToPersistentDataPath("/DB/" + _playerDBName);
                }
            }

        }
        // Open reads _systemDBPath, _playerDBDir and _password, so it must follow the path
        // selection; its bool result is discarded, and the existence checks below only log.
        Open();
        // 检查指定路径的数据库文件是否存在
        if (FileUtil.IsExist(_systemDBPath))
        {
            Debug.Log(_systemDBPath + "*-> DOES exist!");
            Log.D("{0} DOES exist!", _systemDBPath);
        }
        else
        {
            Debug.Log(_systemDBPath + "*-> DOES NOT exist!");
            Log.D("{0} DOES NOT exist!", _systemDBPath);
        }
        if (FileUtil.IsExist(_systemPlayerPath))
        {
            Debug.Log(_systemPlayerPath + "*-> DOES exist!");
            Log.D("{0} DOES exist!", _systemPlayerPath);
        }
        else
        {
            Debug.Log(_systemPlayerPath + "*-> DOES NOT exist!");
            Log.D("{0} DOES NOT exist!", _systemPlayerPath);
        }
    }
    /// <summary>
    /// 获取数据库路径
    /// </summary>
    /// <returns>数据文件路径.</returns>
    public string GetSystemDBPath()
    {
        return _systemDBPath;
    }

    /// <summary>
    /// 将</StreamingAssets/>文件夹下的数据文件拷贝到沙盒</PersistentDataPath/>目录下.
    /// </summary>
    /// <param name="relativePath">相对目录.</param>
    private void CopyFileFromStreamingAssetsToPersistentDataPath(string relativePath)
    {
        // 检查目录是否存在
        string databaseFile = Application.streamingAssetsPath + relativePath;
        // The destination mirrors the source: "/DB/player_lock.db" is read from
        // streamingAssets/DB/player_lock.db and written to the same relative path under
        // Util.DataPath in hot-update mode, or under persistentDataPath otherwise.
        string dataPathForIOS = string.Empty;
        if (CommonConstants.isHotUpdata)
        {
            dataPathForIOS = Util.DataPath + relativePath;
        }
        else
        {
            dataPathForIOS = Application.persistentDataPath + relativePath;
        }
        // 拷贝数据库文件　
        if (Application.platform == RuntimePlatform.Android)
        {
            // Android needs WWW to read from inside the package; the empty loop spins on the
            // calling thread until the read finishes, so Init waits for the copy.
            WWW www = new WWW(databaseFile);
            while (!www.isDone)
            {
            }
            FileUtil.WriteFile(dataPathForIOS, www.bytes);
        }
        else
        {
            byte[] data = FileUtil.ReadFile(databaseFile);
            FileUtil.WriteFile(dataPathForIOS, data);
        }
    }
    /// <summary>
    /// 打开数据库文件
    /// </summary>
    /// <returns><c>true</c>, if open was opened, <c>false</c> otherwise.</returns>
    private bool Open()
    {
        // The open is tried a second time with the same arguments before it logs an error and
        // returns false.
        if (!(_session.Open(_systemDBPath, _password)))
        {
            if (!(_session.Open(_systemDBPath, _password)))
            {
                Debug.LogError(string.Format("can not open db : {0}", _systemDBPath));
                return false;
            }
        }

        // Attach runs through execute on the session, so it needs the main database open first; a
        // failed attach also makes Open return false.
        if (!Attach())
        {
            Debug.LogError("attach playerDB failed");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 执行sql返回多行數據.
    /// </summary>
    /// <param name="sql">sql.</param>
    /// <param name="options">可变参数处理数据列表.</param>
    /// <returns>List.</returns>
    public List<Dictionary<string, object>> execute(string sql, params object[] options)
    {
        // Options bind to the statement's parameters, and the first step decides the outcome. Any
        // code other than ROW or DONE finalizes and returns null, while DONE on the first step
        // gives an empty list. So null means an error and an empty list means no rows.
        System.IntPtr stmt = _session.PrepareWithParam(sql, options);
        int result = _session.Step(stmt);

        if (result != (int)ESQLiteResult.SQLITE_ROW && result != (int)ESQLiteResult.SQLITE_DONE)
        {
            _session.Finalize(stmt);
            return null;
        }

        List<Dictionary<string, object>> returnList = new List<Dictionary<string, object>>();
        // Rows are read until a step returns anything other than ROW; an error after some rows
        // ends the loop and returns the rows already read.
        while (result == (int)ESQLiteResult.SQLITE_ROW)
        {
            int count = _session.ColumnCount(stmt);
            Dictionary<string, object> data = new Dictionary<string, object>();
            for (int i = 0; i < count; i++)
            {
                string name = _session.ColumnName(stmt, i);
                // Repeated column names, as in "select a.id, b.id", collapse to one key that holds
                // the last column's value.
                if (data.ContainsKey(name))
                {
                    data[name] = _session.ColumnObject(stmt, i);
                }
                else
                {
                    data.Add(name, _session.ColumnObject(stmt, i));
                }
            }
            returnList.Add(data);
            result = _session.Step(stmt);
        }
        _session.Finalize(stmt);
        return returnList;
    }

    /// <summary>
    /// 执行Attact命令.
    /// </summary>
    private bool Attach()
    {
        Debug.Log("Player.db Attach");
        // This gives the attached file path, e.g. persistentDataPath + "/DB/" + "player_lock.db";
        // once attached, its tables are reached as player.<table>.
        string dataName = string.Format("{0}{1}",
            _playerDBDir,
            _playerDBName);
        string sql = null;
        if (_encrpted == 1)
        {
            // The attached file is opened with the same key as the main database; the log line
            // below masks the key.
            sql = string.Format("ATTACH '{0}' AS 'player' KEY '{1}'", dataName, _password);
            Debug.Log(string.Format("ATTACH '{0}' AS 'player' KEY '***'", dataName));
        }
        else
        {
            sql = string.Format("ATTACH '{0}' AS 'player'", dataName);
            Debug.Log(string.Format("ATTACH '{0}' AS 'player'", dataName));
            Debug.Log(string.Format("ATTACH '{0}' AS 'player' KEY '{1}'", dataName, _password));
        }
        // ATTACH returns no rows, so success comes back as an empty list and failure as null.
        return execute(sql) != null;
    }


    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="sql">.</param>
    /// <param name="options">.</param>
    public void executeUpdate(string sql, params object[] options)
    {
        // Only one step runs and its result code is discarded, so nothing about success reaches
        // the caller, and any rows a query would produce are ignored.
        System.IntPtr stmt = _session.PrepareWithParam(sql, options);
        _session.Step(stmt);
        _session.Finalize(stmt);
    }

    /// <summary>
    /// 销毁关闭数据库
    /// </summary>
    private void OnDestroy()
    {
        // The reference is cleared after Close, so a second OnDestroy does nothing.
        if (_session != null)
        {
            _session.Close();
            _session = null;
        }
    }
}
