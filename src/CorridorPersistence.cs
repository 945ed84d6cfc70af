/*
 * Serializable holder for a single list of CorridorData records.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CorridorPersistence
{
    public List<CorridorData> datas;
}
