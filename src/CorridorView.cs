/*
 * Prefab slots read by CorridorsController, MinerFactory and MineManagerFactory when building a
 * corridor.
 */
using UnityEngine;

//单个巷道的结构
public class CorridorView : MonoBehaviour
{
  public GameObject corridors;
    public GameObject miner;
    public GameObject mineManager;
    public GameObject corridorsContent;
}
