// The start: does Unity's part of starting the game (scenes' root objects, the boot scene, the frames) and reads
// typed commands from standard input. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Ixvovik;
using static UnityStandIn.AssetPart;

public static class Program
{
    public const string BootScene = "Boot";

    // The root objects each scene holds (a scene is an asset: its objects are placeholders carrying these classes;
    // "NAME=Class" is an object named NAME that carries Class, as the code finds it by that name).
    static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { BootScene, new[] { "Booter", "PermissionEvents" } },
        { "UIScene", new[] { "MainUIRoot=UISceneRoot", "Player3D", "Box3D", "Hero_Animation_Animator(Clone)" } },
        { "Loading", new[] { "LoadingPage" } },
        { "LeaveGame", new[] { "LoadingPage" } },
        { "Launcher", new[] { "GameLauncher" } },   // the start of hot-update builds
    };

    // A stage scene (any other name): the level manager, the level's routine and its waves (the level layout, enemy
    // placements and behaviour trees are assets: blank here), the first cover the player goes to, the bullet-time and
    // scene-sound managers.
    static readonly string[] StageScene = { "PVELevelManager", "GameRoutine", "TaskLevel", "Bunker0=Bunker", "BtManager", "SceneSoundEffectManager" };

    // What the game's absent prefabs hold that its code relies on, by the prefab's name or by a script's class (then for
    // every object carrying it): see AssetPart. A prefab's root script is found by its name, ignoring case; this table
    // has the rest. Level content (waves, enemy placements, behaviour trees), art and text stay out.
    public static readonly Dictionary<string, AssetPart[]> Assets = new Dictionary<string, AssetPart[]>
    {
        { "Booter", new[] { Hidden("_permissionPopView") } },
        { "Player3D", new[] { Holds("WeaponModel/RotateRoot/Holder") } },   // the UI scene's 3D stage; weapon models go under the holder
        // Pages: the exit animation ends with the event that ends the page's exit.
        { "PageBase", new[] { Ends("PageExit", 0.3f, "PageBaseExitEnd") } },
        { "GameMainPage", new[] { Size("_rotate", 1) } },
        { "WeaponDisplayPage", new[] { Size("_rotate", 1) } },
        { "SurvivalModePage", new[] { Size("_rotate", 1) } },
        { "StageAniCtrl", new[] { Size("ChapterName", 3), Holds("ChapterParent/Page") } },
        { "StageMSChangeCtrl", new[] { Size("msc", 4) } },
        { "EnterBlackList", new[] { Size("_blackitem", 5) } },
        { "Sign7PopPage", new[] { Size("_sign7items", 7) } },
        { "WeaponPartInfoPage", new[] { Size("PartLVText", 5), Size("HightLight", 5), Size("Leveluptext", 5), Size("curimage", 5),
            At("MoneyText", "GoldPrice/Panel/MoneyText"), At("JewelText", "GemPrice/Panel/JewelText") } },
        { "WeaponCell", new[] { At("RedNumber", "RedBadge/RedNumber") } },
        { "TaskCell", new[] { At("TaskPro", "Progress/TaskPro") } },
        { "PropPage", new[] { Size("CoinOrJewel", 2), Size("images", 2), Size("PropNum", 2) } },
        { "SettingPage", new[] { Size("_yuyan", 9) } },
        { "OptionWidget", new[] { Carries(typeof(Label), "On"), Carries(typeof(Label), "Off") } },
        { "StorePage", new[] { Size("subPages", 7), Size("btnImgs", 7), Size("btnText", 7), Size("frame", 7) } },   // its seven tabs
        { "LoadingPage", new[] { Size("item", "3001", "3002", "3003") } },   // the promoted items, named by their PurchaseItem ids
        { "StorePageLS", new[] { Carries(typeof(StoreItemCell), "_dimondcell"), Wired("_dimondcell", "_thistype", StoreItemTypeNew.Dimond),
            Carries(typeof(StoreItemCell), "_libaocell"), Wired("_libaocell", "_thistype", StoreItemTypeNew.Gift) } },
        { "AchievementPopPage", new[] { Wired("_tableView", "cellPrefab", Constant.UIWidgetsPath + "AchievementsItem") } },
        // Pop-ups whose prefab carries a script of another name (src/Pages.cs names the prefabs as the code opens them).
        { "NewAchievementsPopPage", new[] { Carries(typeof(AchievementsPopPage)) } },
        { "ActivityAwardShowPage", new[] { Carries(typeof(AwardGetInfo)) } },
        { "VIPGameClubPage", new[] { Carries(typeof(BuyFreeVip)) } },
        // The reward pop-up: the item row it clones (an item widget) and the coin and jewel animations start hidden.
        { "AchievementsPopPage", new[] { Carries(typeof(VipRewardsItemWidget), "_objItem"), Hidden("_objItem"), Hidden("CoinAni"), Hidden("JewelAni"), Hidden("Deletevideo") } },
        { "AwardGetInfo", new[] { Size("alaiw", 1), Hidden("Coin"), Hidden("Jewel") } },   // the day's award
        { "VideoRandomPopPage", new[] { At("CoinNum", "Coin/CoinNum"), At("DimNum", "Diamond/DimNum") } },   // each amount in a row of its own
        // The battle screen, with its pages hidden until shown, and its reticles, one of each type.
        { "BattleUI_PVE", new[] { Carries(typeof(PVEUIManager)), Carries(typeof(HeartChanged)), Carries(typeof(HeartCD), "PlayerControl/Bottom"),
            Hidden("winPage"), Hidden("pausePage"), Hidden("losePage") } },
        { "PausePage", new[] { Carries(typeof(SettingPage), "Settingpage"), Hidden("Settingpage") } },
        { "BattleControl", new[] { Size("positions", "P1", "P2", "P3") } },   // the skill slots
        { "BattleIndicator", new[] { Size("btvlueshow", 3), Size("Taskobj", 2), Size("NewTaskLable", 2) } },
        { "CrosshairManager", new[] { Carries(typeof(Crosshair_Default), "Default"), Wired("CS", "type", CrosshairType.SnipeAim),
            Carries(typeof(Crosshair), "OtherAim"), Wired("OtherAim", "type", CrosshairType.OtherAim),
            Carries(typeof(Crosshair_Lighting), "LightAim"), Wired("LightAim", "type", CrosshairType.LightAim),
            Carries(typeof(Crosshair), "RocketAim"), Wired("RocketAim", "type", CrosshairType.RocketAim),
            Carries(typeof(ReloadIndicator), "ReloadIndicator") } },
        { "AnimatorManager", new[] { Carries(typeof(GameRoutineAnimation)) } },
        // Actors: the agents, the weapon manager, the soldier's head as a hit box on the layer shots test.
        { "Soldier_PVE", new[] { Carries(typeof(AIPlayer)), Carries(typeof(AniAgent)), Carries(typeof(PVEWeaponManager), "WeaponManager"),
            Carries(typeof(HitTriggerAgent), "Head"), Wired("Head", "bodyType", BodyType.Head), Carries(typeof(BoxCollider), "Head"), Wired("Head", "layer", 8),
            Carries(typeof(ActionController)) } },
        { "Bot_Rifle", new[] { Carries(typeof(BotAgent)), Carries(typeof(PVEWeaponManager), "WeaponManager"), Carries(typeof(ActionController)) } },
        // The guns (all sniper rifles).
        { "weapon_Weapon_1", new[] { Carries(typeof(Weapon_Snipe)) } },
        { "weapon_Weapon_2", new[] { Carries(typeof(Weapon_Snipe)) } },
        { "weapon_Weapon_3", new[] { Carries(typeof(Weapon_Snipe)) } },
        { "weapon_Weapon_102022", new[] { Carries(typeof(Weapon_Snipe)) } },
        { "weapon_Weapon_103024", new[] { Carries(typeof(Weapon_Snipe)) } },
    };

    public static IEnumerable<GameObject> SceneRoots(string scene)
    {
        string[] names;
        if (!Scenes.TryGetValue(scene, out names)) names = StageScene;
        return names.Select(n =>
        {
            string[] p = n.Split('=');
            GameObject go = Engine.Placeholder(p[p.Length - 1]);
            go.name = p[0];
            return go;
        }).ToList();
    }

    // The server stand-in (serving the files under serverFiles, if given), the scenes' objects, the first scene
    // (the boot scene, or the one named).
    public static void Start(string serverFiles = null, string scene = BootScene)
    {
        GameServerStandIn.GameServer.Start(serverFiles);
        Engine.SceneRoots = SceneRoots;
        Engine.Assets = Assets;
        Engine.LoadScene(scene);
    }

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        System.Reflection.Assembly.Load("Game"); // the scripts the scenes' objects carry
        Engine.RealTime = true;
        Start(Environment.GetEnvironmentVariable("GAME_SERVER_FILES"), args.Length > 0 ? args[0] : BootScene);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!Run(line)) break;
        }
        GameServerStandIn.GameServer.Stop();
        return 0;
    }

    static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (parts[0])
            {
                case "quit": return false;
                case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Frame(); break;
                case "show": Show(arg); break;
                case "click":
                    {
                        GameObject go = FindActive(arg);
                        if (go == null) { Console.WriteLine("no active object " + arg); break; }
                        go.GetComponent<Button>().onClick.Invoke();
                        Engine.Frame();
                        break;
                    }
                case "send":
                    {
                        string[] a = arg.Split(new[] { ' ' }, 3);
                        GameObject go = a.Length > 1 ? FindActive(a[0]) : null;
                        if (go == null) { Console.WriteLine("usage: send OBJECT METHOD [ARG] (active object)"); break; }
                        if (a.Length > 2) go.SendMessage(a[1], Argument(go, a[1], a[2])); else go.SendMessage(a[1]);
                        Engine.Frame();
                        break;
                    }
                default: Console.WriteLine("commands: wait SECONDS | click PATH | send OBJECT METHOD [ARG] | key KEYCODE | show [PATH] | quit"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e);
        }
        return true;
    }

    // The typed argument as the handler's parameter type (a button wired in a prefab passes an int, a float ...).
    static object Argument(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour c in go.GetComponents<MonoBehaviour>())
            foreach (System.Reflection.MethodInfo m in c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (m.Name != method || m.GetParameters().Length != 1) continue;
                Type t = m.GetParameters()[0].ParameterType;
                return t.IsEnum ? Enum.Parse(t, arg, true) : t == typeof(object) ? arg : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
            }
        return arg;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static IEnumerable<Transform> Walk(Transform t)
    {
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (Transform c in Walk(t.GetChild(i))) yield return c;
    }

    // An active object whose hierarchy path is PATH or ends with "/PATH"; "PATH#N", the N-th of them (objects of one name,
    // such as a list's cells).
    static GameObject FindActive(string path)
    {
        int hash = path.LastIndexOf('#'), n;
        if (hash > 0 && int.TryParse(path.Substring(hash + 1), out n)) path = path.Substring(0, hash); else n = 1;
        foreach (GameObject root in Engine.Roots.ToList())
            foreach (Transform t in Walk(root.transform))
            {
                if (!t.gameObject.activeInHierarchy) continue;
                string p = PathOf(t);
                if ((p == path || p.EndsWith("/" + path)) && --n == 0) return t.gameObject;
            }
        return null;
    }

    static void Show(string path)
    {
        IEnumerable<GameObject> roots = path.Length == 0 ? Engine.Roots.ToList() : new[] { FindActive(path) };
        foreach (GameObject root in roots)
        {
            if (root == null) { Console.WriteLine("no active object " + path); return; }
            Print(root.transform, 0);
        }
    }

    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf || (t.gameObject.hideFlags & HideFlags.HideInHierarchy) != 0) return;
        Text text = t.GetComponents<Text>().FirstOrDefault();
        Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text + "\"" : ""));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}
