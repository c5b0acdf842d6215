using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityStandIn;

// The game as the host starts it, on a fresh persistent folder; StreamingAssets holds the databases the build made
// from src/Data.
static class TestGame
{
    public static string StreamingAssets => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

    // The tests' own server port, so that a host running beside them keeps its own.
    static TestGame()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
    }

    // As a new play session of Unity does (a domain reload): the game's static state back to what it was at the
    // first start, copied anew each time so that collections and plain objects start clean; DAO<T>'s table caches too,
    // which each row type's closed DAO holds.
    static List<KeyValuePair<FieldInfo, object>> initialStatics;

    static object Copy(object v)
    {
        if (v == null || v is string || v is Delegate || v is UnityEngine.Object || v.GetType().IsValueType || v is Type) return v;
        if (v is Array a) return a.Clone();
        Type t = v.GetType();
        if (v is IDictionary d && t.GetConstructor(Type.EmptyTypes) != null)
        {
            var c = (IDictionary)Activator.CreateInstance(t);
            foreach (DictionaryEntry e in d) c[e.Key] = e.Value;
            return c;
        }
        if (v is IEnumerable items && t.GetConstructor(Type.EmptyTypes) != null && t.GetMethod("Add") is MethodInfo add && add.GetParameters().Length == 1)
        {
            object c = Activator.CreateInstance(t);
            foreach (object i in items) add.Invoke(c, new[] { i });
            return c;
        }
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
    }

    static void ReloadGameStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new List<KeyValuePair<FieldInfo, object>>();
            Type[] types = typeof(GameRoot).Assembly.GetTypes();
            var daos = types.Where(t => typeof(Ixvovik.SqlDataBase).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => typeof(Ixvovik.DAO<>).MakeGenericType(t));
            foreach (Type t in types.Where(t => !t.ContainsGenericParameters).Concat(daos))
            {
                try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); } catch (TypeInitializationException) { continue; }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
            }
            return;
        }
        foreach (var kv in initialStatics) kv.Key.SetValue(null, Copy(kv.Value));
    }

    // A fresh player folder, or the given one (the game quit and started again).
    public static string Fresh(string dir = null)
    {
        dir = dir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Engine.Reset();
        ReloadGameStatics();
        Engine.SetPaths(dir, StreamingAssets, Path.Combine(dir, "cache"));
        return dir;
    }

    // The start as the host does it: the server stand-in, the scenes' objects, the boot scene.
    public static void Start(string dir = null)
    {
        Fresh(dir);
        Program.Start();
    }

    // The start from the boot scene to the main menu of the shipped player.
    public static void Boot(string dir = null)
    {
        Start(dir);
        if (!RunUntil(() => PageManager.Instance.GetCurPageName() == "GameMainPage", 30))
            throw new TimeoutException("the main menu did not open; open page: " + PageManager.Instance.GetCurPageName());
    }

    // Frames, kept to the wall clock (replies of the server stand-in take real time), until cond holds.
    public static bool RunUntil(Func<bool> cond, float seconds)
    {
        var clock = Stopwatch.StartNew();
        while (!cond())
        {
            if (clock.Elapsed.TotalSeconds > seconds) return false;
            Engine.Frame();
            System.Threading.Thread.Sleep(5);
        }
        return true;
    }

    // A player row written as the game's services write them: a reply whose sync DataManager.handleData applies.
    public static void Sync(string table, string row)
    {
        var update = new LitJson.JsonData();
        update.Add(new LitJson.JsonData { ["tbl"] = table, ["data"] = row });
        DataManager.Instance.handleData(new LitJson.JsonData { ["ec"] = 0, ["sync"] = new LitJson.JsonData { ["update"] = update } }, true, false, null);
    }

    public static void Run(float seconds)
    {
        bool real = Engine.RealTime;
        Engine.RealTime = true;
        Engine.Run(seconds);
        Engine.RealTime = real;
    }
}
