/*
 * Empty MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

//矿工View
public class MinerView : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
