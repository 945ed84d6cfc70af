using BFF;
using DG.Tweening;
using EventMsg;
using UnityEngine;
using UnityEngine.SceneManagement;

//电梯工厂
public class ElevatorFactory : MonoBehaviour
{
    //电梯对象
    public ElevatorModel ElevatorModel { get; private set; }

    /// <summary>
    /// Adds the elevator view logic to this object so it shares this object's context.
    /// </summary>
    private void Awake()
    {
       ContextGameObjectExtensions.GetContext(gameObject);
        gameObject.AddComponent<ElevatorViewModels>();
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    private void OnDestroy()
    {
    }
}
