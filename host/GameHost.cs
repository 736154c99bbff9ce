// The start of the game outside Unity: it sets the engine stand-in's paths, registers the scene and
// prefab builders, loads "LogoScene" and runs frames, reading one command a line from a script
// file or from standard input (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class GameHost
{
    /// <summary>Where the saves go (PlayerPrefs, device id, caches): this environment variable, or a
    /// folder "save" beside the program.</summary>
    public const string SaveDirVariable = "GAME_SAVE_DIR";

    /// <summary>Where the App42 stand-in keeps its store: this environment variable, or the save folder.</summary>
    public const string CloudDirVariable = "GAME_CLOUD_DIR";

    public static int Main(string[] args)
    {
        Start(Environment.GetEnvironmentVariable(SaveDirVariable));
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (!Execute(line)) break;
        }
        return 0;
    }

    /// <summary>A new start of the game: a fresh world over the save folder, then "LogoScene".</summary>
    public static void Start(string saveDir)
    {
        EngineHost.DataPath = AppContext.BaseDirectory;
        EngineHost.PersistentDataPath = string.IsNullOrEmpty(saveDir) ? Path.Combine(AppContext.BaseDirectory, "save") : saveDir;
        EngineHost.Reset();
        com.shephertz.app42.paas.sdk.csharp.App42Cloud.Open(Environment.GetEnvironmentVariable(CloudDirVariable) ?? EngineHost.PersistentDataPath);
        Scenes.Register();
        EngineHost.LoadScene("LogoScene");
    }

    /// <summary>Runs one command; false when the game is to stop.</summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        try
        {
            switch (words[0])
            {
                case "frames": EngineHost.RunFrames(int.Parse(words[1])); break;
                case "seconds": EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "key": EngineHost.SetKey(string.Join(" ", words.Skip(2)), words[1] == "down"); break;
                case "tilt": EngineHost.SetAcceleration(new Vector3(Number(words[1]), Number(words[2]), Number(words[3]))); break;
                case "call": Call(words[1], words.Skip(2).ToArray()); break;
                case "get": EngineHost.Print(words[1] + " = " + Show(Get(words[1]))); break;
                case "show": ShowScreen(); break;
                case "opponent": Opponent(words[1]); break;
                case "quit":
                    EngineHost.SendToAll("OnApplicationQuit");
                    return false;
                default: EngineHost.Print("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            EngineHost.Print("error: " + e.GetType().Name + ": " + e.Message);
        }
        return !EngineHost.QuitRequested;
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // ---- naming types and members --------------------------------------------------------------

    static Type FindType(string name)
    {
        foreach (Assembly a in new[] { typeof(GameHost).Assembly, typeof(Singleton<>).Assembly, typeof(GameObject).Assembly })
        {
            Type t = a.GetTypes().FirstOrDefault(x => x.FullName == name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name);
            if (t != null) return t;
        }
        return null;
    }

    /// <summary>Splits "Namespace.Type#N.member.member" into the type, the instance index and the
    /// member names, taking the longest prefix that names a type.</summary>
    static Type Resolve(string path, out int index, out string[] members)
    {
        string[] parts = path.Split('.');
        for (int n = parts.Length; n > 0; n--)
        {
            string typeName = string.Join(".", parts.Take(n));
            index = 0;
            int hash = typeName.IndexOf('#');
            if (hash >= 0 && !int.TryParse(typeName.Substring(hash + 1), out index)) continue;
            if (hash >= 0) typeName = typeName.Substring(0, hash);
            Type t = FindType(typeName);
            if (t != null)
            {
                members = parts.Skip(n).ToArray();
                return t;
            }
        }
        throw new ArgumentException("no type in " + path);
    }

    /// <summary>The index-th active component of a type, or null for a type that is not one.</summary>
    static object Instance(Type t, int index)
    {
        if (!typeof(Component).IsAssignableFrom(t)) return null;
        Component c = EngineHost.ActiveComponents(t).Skip(index).FirstOrDefault();
        if (c == null) throw new ArgumentException("no active " + t.Name + (index > 0 ? " #" + index : ""));
        return c;
    }

    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    static object Member(Type t, object target, string name)
    {
        FieldInfo f = t.GetField(name, Any);
        if (f != null) return f.GetValue(f.IsStatic ? null : target);
        PropertyInfo p = t.GetProperty(name, Any);
        if (p != null) return p.GetValue(p.GetGetMethod(true).IsStatic ? null : target);
        throw new ArgumentException(t.Name + " has no member " + name);
    }

    public static object Get(string path)
    {
        int index;
        string[] members;
        Type t = Resolve(path, out index, out members);
        bool isStatic = members.Length > 0 && (t.GetField(members[0], Any)?.IsStatic == true
            || t.GetProperty(members[0], Any)?.GetGetMethod(true).IsStatic == true);
        object value = isStatic ? null : Instance(t, index);
        Type type = t;
        foreach (string m in members)
        {
            value = Member(type, value, m);
            if (value == null) break;
            type = value.GetType();
        }
        return value;
    }

    public static object Call(string path, params string[] args)
    {
        int index;
        string[] members;
        Type t = Resolve(path, out index, out members);
        // A public method as a button's onClick calls it, else a message NGUI sends (OnPress, OnClick).
        MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(x => x.Name == members[0] && x.GetParameters().Length == args.Length)
            ?? t.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == members[0] && x.Name.StartsWith("On") && x.GetParameters().Length == args.Length)
            ?? throw new ArgumentException(t.Name + " has no method " + members[0] + " with " + args.Length + " argument(s)");
        // What a purchase buys is handed over only by billing's paid answer; no button calls these.
        if ((t == typeof(Package) && m.Name == "GetPackage") || (t == typeof(GameUIMgr) && m.Name == "GetGold"))
            throw new ArgumentException(t.Name + "." + m.Name + " runs only on a paid purchase");
        object target = m.IsStatic ? null : Instance(t, index);
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        return m.Invoke(target, values);
    }

    static object Convert(string s, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, s, true);
        if (type == typeof(string)) return s;
        return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
    }

    public static string Show(object value)
    {
        if (value == null) return "null";
        if (value is string) return (string)value;
        IEnumerable items = value as IEnumerable;
        if (items != null) return "[" + string.Join(", ", items.Cast<object>().Select(Show)) + "]";
        return value.ToString();
    }

    /// <summary>The second player joins the dogfight's room; its plane appears at its start spot
    /// (the second player's loading index, 9).</summary>
    static void Opponent(string nick)
    {
        Transform start = TagMgr.GameMgr.startPointNet[9];
        PhotonNetwork.JoinRemote(nick + ";" + AndroidDevice.Country + ";" + nick, "01_airplane/w1_a_plane_Fokker01", start.position, start.rotation);
    }

    // ---- the screen as text --------------------------------------------------------------------

    static void ShowScreen()
    {
        EngineHost.Print("scenes: " + string.Join(", ", EngineHost.LoadedScenes));
        foreach (GameObject root in EngineHost.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy))
        {
            ShowTree(root);
        }
    }

    static void ShowTree(GameObject go)
    {
        // NGUI draws nothing of a disabled panel.
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel != null && !panel.enabled) return;
        foreach (Component c in go.GetComponents<Component>())
        {
            Behaviour b = c as Behaviour;
            if (b != null && !b.enabled) continue;
            if (c is UILabel) EngineHost.Print("  label " + go.name + ": " + ((UILabel)c).text);
            else if (c is UISprite) EngineHost.Print("  sprite " + go.name + ": " + ((UISprite)c).spriteName);
        }
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf) ShowTree(child.gameObject);
        }
    }
}
