// The scene and prefab builders: what Unity's scenes and prefabs would hold, reduced to the objects
// and references the scripts read. Each builder sets what must point at prefabs or other objects;
// Fill gives every other public UnityEngine.Object field that is still null a blank object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The folder of the host's own files (the notice), beside the program.</summary>
    static string HostFiles { get { return Path.Combine(AppContext.BaseDirectory, "hostfiles"); } }

    public static void Register()
    {
        EngineHost.LayerNames[8] = "AIRPLANE";
        EngineHost.LayerNames[9] = "GROUP_1";
        EngineHost.LayerNames[10] = "GROUP_2";
        Physics.IgnoreLayerCollision(8, 8);

        Scene("LogoScene", LogoScene);
        Scene("LoadingUIScene", () =>
        {
            GameObject loading = Node("LoadingMgr", null, typeof(LoadingMgr));
            Node("loadingBar", loading.transform, typeof(LoadingBar));
        });
        Scene("MainUIScene", MainUIScene);
        Prefabs("01_airplane", Fighter, "bombTargetBackup", "bombBar", "hideWall", "BWF_ef_cha01", "BWF_ef_cha02", "BWF_ef_cha07");
        Prefabs("QuestItem", QuestRow);
        RegisterGame();
        Prefabs("DailyQuestItem", QuestRow);
        Prefabs("07_sound", Sound);
    }

    // ---- the startup ---------------------------------------------------------------------------

    static void LogoScene()
    {
        LogoUIMgr logo = Node("LogoUIMgr", null, typeof(LogoUIMgr)).GetComponent<LogoUIMgr>();
        logo._Popup = Asset("Popup", typeof(Popup));
        logo._WaitPopup = Asset("WaitPopup", typeof(WaitPopup));
        logo.Anchor = Node("Anchor", logo.transform).transform;

        // The notice lives two levels under its root, which it keeps across scenes.
        GameObject noticeRoot = Node("NoticeRoot", null);
        NoticeMgr notice = Node("NoticeMgr", Node("Notice", noticeRoot.transform).transform, typeof(NoticeMgr)).GetComponent<NoticeMgr>();
        notice._Url = "file://" + WriteNoticeList();
        GameObject panel = Node("NoticePanel", notice.transform);
        panel.SetActive(false);
        notice._Visible = new[] { panel };
        notice._Label = Labels(panel.transform, "check", "link", "ok");
        notice._Texture = Node("image", panel.transform, typeof(UITexture)).GetComponent<UITexture>();
        notice._Check = Node("checked", panel.transform);
        notice._Check.SetActive(false);

        Node("ADColonyMgr", null, typeof(ADColonyMgr));
        Node("UnityADMgr", null, typeof(UnityADMgr));
        Node("VungleMgr", null, typeof(VungleMgr));
        Node("MyGoogleIABEventListener", null, typeof(MyGoogleIABEventListener));
        Node("PhotonMgr", null, typeof(PhotonMgr));
    }

    /// <summary>The notice list, with its images in the host's files; written where the notice URL points.</summary>
    static string WriteNoticeList()
    {
        string list = File.ReadAllText(Path.Combine(HostFiles, "notice.json")).Replace("{folder}", HostFiles);
        string path = Path.Combine(EngineHost.PersistentDataPath, "notice.json");
        Directory.CreateDirectory(EngineHost.PersistentDataPath);
        File.WriteAllText(path, list);
        return path;
    }

    // ---- prefabs ------------------------------------------------------------------------------

    static GameObject Sound(string path)
    {
        string name = path.Substring(path.LastIndexOf('/') + 1);
        GameObject sound = Node(name, null, typeof(AudioSource), typeof(SoundCtl));
        // The music that SoundMgr plays as background (TYPE_000 to TYPE_003) loops.
        sound.GetComponent<AudioSource>().loop = string.CompareOrdinal(name, "sound_003") <= 0;
        return sound;
    }

    static GameObject Fighter(string path)
    {
        GameObject plane = Node(path.Substring(path.LastIndexOf('/') + 1), null, typeof(AirplaneCtl), typeof(Animation), typeof(Rigidbody), typeof(CapsuleCollider), typeof(PhotonView));
        plane.tag = "AirplaneCtl";
        AirplaneCtl ctl = plane.GetComponent<AirplaneCtl>();
        // The dogfight's two planes are the first fighters of the two groups.
        ctl.tableIndex = path.EndsWith("Airco01") ? 0 : path.EndsWith("Fokker01") ? 8 : Row(path);
        ctl.rigidbody = plane.GetComponent<Rigidbody>();
        ctl.photonView = plane.GetComponent<PhotonView>();
        ctl.propeller = new[] { Node("propeller", plane.transform).transform };
        ctl.w1_plane_dy_propeller = new[] { Node("w1_plane_dy_propeller", plane.transform).transform };
        ctl.w1_plane_dy_fire01 = Node("w1_plane_dy_fire01", plane.transform).transform;
        ctl.w1_plane_dy_fire01.localPosition = new Vector3(0f, 0f, 3f);
        Node("aimbar", ctl.w1_plane_dy_fire01, typeof(AimbarCtl), typeof(MeshRenderer));
        // The body is a fighter's size: its wings reach 5 either side.
        CapsuleCollider body = plane.GetComponent<CapsuleCollider>();
        body.radius = 5f;
        body.height = 14f;
        body.direction = 2;
        plane.GetComponent<Rigidbody>().useGravity = false;
        plane.GetComponent<Animation>().player.lengths["Gameover"] = 2f;
        // The idle clip loops until another clip is played.
        plane.GetComponent<Animation>().player.lengths["Idle"] = float.PositiveInfinity;
        return plane;
    }

    // ---- building blocks -----------------------------------------------------------------------

    /// <summary>A new object under parent with the given components.</summary>
    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static UILabel[] Labels(Transform parent, params string[] names)
    {
        return names.Select(n => Node(n, parent, typeof(UILabel)).GetComponent<UILabel>()).ToArray();
    }

    /// <summary>A prefab that a scene object points at (not in Resources).</summary>
    static GameObject Asset(string name, params Type[] components)
    {
        return EngineHost.BuildAsset(() =>
        {
            GameObject go = new GameObject(name, components);
            Fill(go);
            return go;
        });
    }

    /// <summary>Registers a scene builder; the roots it makes are filled afterwards.</summary>
    static void Scene(string name, Action build)
    {
        EngineHost.RegisterScene(name, () =>
        {
            HashSet<GameObject> before = new HashSet<GameObject>(EngineHost.Objects);
            build();
            foreach (GameObject go in EngineHost.Objects.Where(o => !before.Contains(o) && o.transform.parent == null).ToArray())
            {
                Fill(go);
            }
        });
    }

    /// <summary>Registers the builder of a resource folder's prefabs; each prefab is filled, but
    /// for the fields named in leaveEmpty, which the scripts set at run time.</summary>
    static void Prefabs(string folder, Func<string, GameObject> build, params string[] leaveEmpty)
    {
        EngineHost.RegisterPrefabs(folder, path =>
        {
            GameObject go = build(path);
            if (go != null) Fill(go, leaveEmpty);
            return go;
        });
    }

    /// <summary>The generic fill: every public field of a UnityEngine.Object type that is still null
    /// gets a blank child object of that type, filled the same way.</summary>
    public static void Fill(GameObject root, params string[] leaveEmpty)
    {
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            Fill(c, new HashSet<Type>(), leaveEmpty);
        }
    }

    static void Fill(Component c, HashSet<Type> path, string[] leaveEmpty)
    {
        if (c is Transform) return;
        path = new HashSet<Type>(path) { c.GetType() };
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            // Unity keeps no value for a [NonSerialized] field: the script sets it.
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsAbstract || path.Contains(t) || f.IsDefined(typeof(NonSerializedAttribute)) || leaveEmpty.Contains(f.Name)) continue;
            if ((UnityEngine.Object)f.GetValue(c) != null) continue;
            f.SetValue(c, Blank(t, f.Name, c.transform, path));
        }
    }

    static UnityEngine.Object Blank(Type t, string name, Transform parent, HashSet<Type> path)
    {
        if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        if (t == typeof(GameObject)) return go;
        if (t == typeof(Transform)) return go.transform;
        Component c = go.AddComponent(t);
        Fill(c, path, new string[0]);
        return c;
    }
}
