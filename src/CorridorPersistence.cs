using System.Collections.Generic;
using UnityEngine;

[SerializeField]
public class CorridorPersistence
{
    /// <summary>
    /// List of per-corridor data that is persisted together.
    /// </summary>
    public List<CorridorData> datas;
}
