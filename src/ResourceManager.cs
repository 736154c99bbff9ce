/*
 * Loads a table named after the subclass from Resources, then the prefabs it lists, and
 * instantiates them by index. Load reads the table, allocates one Objects slot per list entry, and
 * when loadAll is set fetches each entry that has a path asynchronously, one after another. Create
 * falls back to a synchronous load for a slot that is still empty, so Load must have run before
 * Create is called.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public abstract class ResourceManager<T> : SingletonGO2<T> where T : ResourceManager<T>
{
    public static string pathString = "11_table/{0}";
    public GameObject[] Objects;

    protected List<TableMgr.Resource_Info> list = new List<TableMgr.Resource_Info>();

    protected ResourceManager()
    { }

    protected override IEnumerator Load(bool loadAll = true)
    {
        // Objects is only allocated by an earlier Load, so a second call returns at once without
        // reloading.
        if (Objects != null)
            yield break;

        // Example: a subclass named FxManager reads the table at 11_table/FxManager.
        string pathString = string.Format(ResourceManager<T>.pathString, typeof(T).Name);

        ResourceRequest request = Resources.LoadAsync<TextAsset>(pathString);
        yield return request;

        TableMgr.LoadResourceList(ref pathString, out list, true);
        Objects = new GameObject[list.Count];

        if (loadAll)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (!string.IsNullOrEmpty(list[i].path))
                {
                    // The slot comes from list[i].index, while Create reads list[idx].path by
                    // position, so each entry's index must equal its position in the list.
                    yield return StartCoroutine(LoadObjectAsync(list[i].index));
                }
            }
        }
    }

    public GameObject Create(int idx)
    {
        // The bounds are checked before list[idx] is read; an entry with an empty path logs the
        // error and returns null.
        if (idx < Objects.Length && idx >= 0 && !string.IsNullOrEmpty(list[idx].path))
        {
            if (Objects[idx] == null)
            {
                LoadObject(idx);
            }

            return GameObject.Instantiate(Objects[idx]);
        }

        Debug.LogError(string.Format("[error] {0} : Index Out Of Range({1})", typeof(T).Name, idx));
        return null;
    }

    public GameObject Create(int idx, Vector3 pos, Quaternion rot)
    {
        if (idx < Objects.Length && idx >= 0 && !string.IsNullOrEmpty(list[idx].path))
        {
            if (Objects[idx] == null)
            {
                LoadObject(idx);
            }

            return GameObject.Instantiate(Objects[idx], pos, rot);
        }

        Debug.LogError(string.Format("[error] {0} : Index Out Of Range or null reference({1})", typeof(T).Name, idx));
        return null;
    }

    protected void LoadObject(int idx)
    {
        if (Objects[idx] != null)
        {
            Debug.LogError(string.Format("[error] {0} : Object of Idx({1}) is Exists", typeof(T).Name, idx));
            return;
        }

        Objects[idx] = Resources.Load(list[idx].path) as GameObject;
    }

    protected IEnumerator LoadObjectAsync(int idx)
    {
        if (Objects[idx] != null)
        {
            Debug.LogError(string.Format("[error] {0} : Object of Idx({1}) is Exists", typeof(T).Name, idx));
            yield break;
        }

        ResourceRequest request = Resources.LoadAsync<GameObject>(list[idx].path);
        yield return request;
        Objects[idx] = request.asset as GameObject;
        // Renames the loaded prefab to its hash code written as a decimal string.
        Objects[idx].name = request.asset.GetHashCode().ToString();
    }

    protected override void OnApplicationQuit()
    {
        SingletonGO2<T>.Release();
    }
}
