/*
 * Creates a GameObject named after the manager type, keeps its T component as the static Instance
 * across scene loads and runs the subclass's Load coroutine, while quitting the application
 * destroys that object through Release.
 */
using UnityEngine;
using System.Collections;

public abstract class SingletonGO2<T> : MonoBehaviour where T : SingletonGO2<T>
{
    public static T Instance { get; protected set; }
    public static IEnumerator LoadManager(bool loadAll = true)
    {
        string mname = typeof(T).Name;
        GameObject go = new GameObject(mname);
        Instance = go.AddComponent<T>();
        DontDestroyOnLoad(Instance.gameObject);
        // Callers that yield on LoadManager resume only after the subclass Load coroutine
        // finishes.
        yield return Instance.StartCoroutine(Instance.Load(loadAll));
    }
    /// <summary>
    /// Module的管理器需要自己实现释放函数
    /// </summary>
    protected static void Release()
    {
        if (Instance != null)
        {
            DestroyObject(Instance.gameObject);
        }
        Instance = null;
    }

    protected virtual void OnApplicationQuit()
    {
        Release();
    }

    protected abstract IEnumerator Load(bool loadAll = true);
}
