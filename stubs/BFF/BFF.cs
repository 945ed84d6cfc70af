// Stand-in for the BFF framework (BFF, BFF.UIView): contexts hung on objects, a typed synchronous
// messenger, a log, and a scene loader that adds each scene's controller.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BFF.UIView
{
    /// <summary>
    /// Marks the namespace, which the scripts only import.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace BFF
{
    /// <summary>
    /// Holds one object of each type; Get falls back to the parent context.
    /// </summary>
    public class Context
    {
        private static readonly Context root = new Context(null);
        private readonly Context parent;
        private readonly Dictionary<Type, object> items = new Dictionary<Type, object>();

        public Context(Context parent)
        {
            this.parent = parent;
        }

        public static Context RootContext()
        {
            return root;
        }

        public void Set<T>(T item)
        {
            items[typeof(T)] = item;
        }

        public T Get<T>()
        {
            if (items.TryGetValue(typeof(T), out object item))
            {
                return (T)item;
            }
            return parent != null ? parent.Get<T>() : default(T);
        }
    }

    public static class ContextGameObjectExtensions
    {
        private static readonly ConditionalWeakTable<GameObject, Context> contexts = new ConditionalWeakTable<GameObject, Context>();

        public static void SetContext(this GameObject gameObject, Context context)
        {
            contexts.AddOrUpdate(gameObject, context);
        }

        /// <summary>
        /// The object's own context, else the nearest parent's.
        /// </summary>
        public static Context GetContext(this GameObject gameObject)
        {
            for (Transform t = gameObject.transform; t != null; t = t.parent)
            {
                if (contexts.TryGetValue(t.gameObject, out Context context))
                {
                    return context;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Post delivers at once, in subscription order, to the subscribers of that key and payload
    /// type. An exception in a handler is printed and the others still get the message.
    /// </summary>
    public class Messenger
    {
        private class Subscription : IDisposable
        {
            public string key;
            public Type payload;
            public Delegate handler;
            public GameObject owner;
            public bool owned;
            public Messenger messenger;

            public void Dispose()
            {
                messenger.subscriptions.Remove(this);
            }
        }

        private readonly List<Subscription> subscriptions = new List<Subscription>();

        private IDisposable Add(string key, Type payload, Delegate handler, GameObject owner)
        {
            Subscription s = new Subscription { key = key, payload = payload, handler = handler, owner = owner, owned = owner != null, messenger = this };
            subscriptions.Add(s);
            return s;
        }

        public IDisposable Subscribe(string key, Action handler)
        {
            return Add(key, null, handler, null);
        }

        /// <summary>
        /// Ends when the owner object is destroyed.
        /// </summary>
        public IDisposable Subscribe(string key, Action handler, int priority, GameObject owner)
        {
            return Add(key, null, handler, owner);
        }

        public IDisposable Subscribe<T>(string key, Action<T> handler)
        {
            return Add(key, typeof(T), handler, null);
        }

        public void Post(string key)
        {
            Deliver(key, null, s => ((Action)s.handler)());
        }

        public void Post<T>(string key, T payload)
        {
            Deliver(key, typeof(T), s => ((Action<T>)s.handler)(payload));
        }

        private void Deliver(string key, Type payload, Action<Subscription> call)
        {
            foreach (Subscription s in subscriptions.ToArray())
            {
                if (s.key != key || s.payload != payload || !subscriptions.Contains(s))
                {
                    continue;
                }
                if (s.owned && s.owner == null)
                {
                    s.Dispose();
                    continue;
                }
                try
                {
                    call(s);
                }
                catch (Exception e)
                {
                    Engine.Print(e);
                }
            }
        }
    }

    public class CommandQueue
    {
    }

    public static class BFFLog
    {
        public static void Debug(string message)
        {
            Console.WriteLine(message);
        }

        public static void Error(string message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Loads scenes by name; each loaded scene with a controller type gets an object
    /// "SceneController" with that component.
    /// </summary>
    public static class SceneLoader
    {
        private static Dictionary<string, Type> controllers = new Dictionary<string, Type>();

        static SceneLoader()
        {
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (controllers.TryGetValue(scene.name, out Type type) && type != null)
                {
                    new GameObject("SceneController").AddComponent(type);
                }
            };
        }

        /// <summary>
        /// Keeps the map and loads the loading scene.
        /// </summary>
        public static void SetSceneControllers(Dictionary<string, Type> sceneControllers, string loadingScene)
        {
            controllers = sceneControllers;
            LoadScene(loadingScene);
        }

        public static void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
