using BFF;
using DG.Tweening;
using EventMsg;
using UnityEngine;
using UnityEngine.SceneManagement;

//小车工厂
public class CarFactory : MonoBehaviour
{
    private int duration = 5;

    private BFF.Context context;
    private CarModel carModel;

    private void Awake()
    {
        context = gameObject.GetContext();
        // The car's view logic lives on this object so it gets this object's context and
        // messenger.
        gameObject.AddComponent<CarViewModels>();
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnDestroy()
    {
    }
}
