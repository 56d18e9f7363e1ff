/*
 * A lazy per-type singleton: the first Instance read reuses a component of type T found in the
 * scene, or else creates a new GameObject carrying one, and caches it.
 */
using UnityEngine;

/// <summary>
/// 懒汉单例
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject("Singleton of " + typeof(T)).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected Singleton() { }
}
