// The scene and prefab builders: what Unity's scenes and prefabs would hold, reduced to the objects
// and references the scripts read. Each builder sets what must point at prefabs or other objects;
// Fill gives every other public UnityEngine.Object field that is still null a blank object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Scene("LogoScene", () => { });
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

    /// <summary>Registers the builder of a resource folder's prefabs; each prefab is filled.</summary>
    static void Prefabs(string folder, Func<string, GameObject> build)
    {
        EngineHost.RegisterPrefabs(folder, path =>
        {
            GameObject go = build(path);
            if (go != null) Fill(go);
            return go;
        });
    }

    /// <summary>The generic fill: every public field of a UnityEngine.Object type that is still null
    /// gets a blank child object of that type, filled the same way.</summary>
    public static void Fill(GameObject root)
    {
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            Fill(c, new HashSet<Type>());
        }
    }

    static void Fill(Component c, HashSet<Type> path)
    {
        if (c is Transform) return;
        path = new HashSet<Type>(path) { c.GetType() };
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsAbstract || path.Contains(t)) continue;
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
        Fill(c, path);
        return c;
    }
}
