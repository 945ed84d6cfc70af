/*
 * Serializable store of manager records in three lists: miner, car and elevator. The constructor
 * creates all three empty, so none is null after construction.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ManagerPersistence
{
    public List<ManagerData> minerManagers;
    public List<ManagerData> carManagers;
    public List<ManagerData> elevatorManagers;

    public ManagerPersistence()
    {
        minerManagers = new List<ManagerData>();
        carManagers = new List<ManagerData>();
        elevatorManagers = new List<ManagerData>();
    }
}
