using BFF;
using ClassicSample;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using UniRx.Async;

/// <summary>
/// Unused behaviour stub.
/// </summary>
public class ManagerItemView : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
