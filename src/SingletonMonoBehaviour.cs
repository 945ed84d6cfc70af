/*
 * Base class that makes the first awakened component of type T its static Instance.
 */
using UnityEngine;
using System;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// A later component of the same type destroys itself and throws, so its Awake stops there. A
    /// subclass override that does not call base.Awake never sets Instance.
    /// </summary>
    protected virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            throw new Exception("An instance of this singleton already exists.");
        }
        else
        {
            instance = (T)this;
        }
    }
}
