/*
 * Gives each MonoBehaviour subclass one static Instance, which Awake sets and keeps alive across
 * scene loads. LoadManager additively loads a scene named after the type, and that scene's object
 * sets Instance. Release destroys that object and clears Instance, and it runs on application
 * quit.
 */
using UnityEngine;
using System.Collections;

public abstract class SingletonGO<T> : MonoBehaviour where T : SingletonGO<T>
{
    public static T Instance { get; protected set; }

    public static IEnumerator LoadManager()
    {
        string name = typeof(T).Name;
        AsyncOperation async = Application.LoadLevelAdditiveAsync(name);
        yield return async;
    }

    protected SingletonGO()
    { }

    protected static void Release()
    {
        if (SingletonGO<T>.Instance != null)
        {
            Object.DestroyObject(SingletonGO<T>.Instance.gameObject);
        }

        SingletonGO<T>.Instance = null;
    }

    protected virtual void Awake()
    {
        SingletonGO<T>.Instance = (T)this;
        Object.DontDestroyOnLoad(gameObject);
    }

    protected virtual void OnApplicationQuit()
    {
        SingletonGO<T>.Release();
    }
}
