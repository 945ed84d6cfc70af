using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using ClassicSRIA;

/// <summary>
/// Empty component; Start and Update do nothing, so attaching it to a button has no effect.
/// </summary>
public class LevelButtonView : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
