/*
 * Provides one lazily created instance of T per closed generic type, built through T's
 * parameterless constructor.
 */
using UnityEngine;

/// <summary>
/// 单例模式
/// </summary>
public class Singleton<T> where T : new()
{
    protected static readonly object syslock = new object();  // 加static
    private static T _instance = default(T);
    public static T GetInstance()
    {
        // Double-checked locking: the unlocked test skips the lock once the instance exists, and
        // the second test inside the lock stops two threads from both creating one.
        if (_instance == null)
        {
            lock (syslock)
            {
                if (_instance == null)
                {
                    _instance = new T();
                }
            }
        }
        return _instance;
    }
}
