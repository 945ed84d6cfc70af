using BFF;
using UnityEngine;

/// <summary>
/// Base of the view models: Awake takes the context and messenger of its object, then calls Setup;
/// Start calls OnStart.
/// </summary>
public abstract class AbstractViewModel : MonoBehaviour
{
    protected Context context;
    protected Messenger messenger;

    void Awake()
    {
        context = gameObject.GetContext();
        messenger = context.Get<Messenger>();
        Setup();
    }

    void Start()
    {
        OnStart();
    }

    protected abstract void Setup();

    protected abstract void OnStart();
}
