/*
 * Pairs a floor with an upgrade status; the parameterless constructor gives floor 1 and status
 * false.
 */
using UnityEngine;

//层级升级反馈
public class CorridorsResponeData
{
    private int floor;
    private bool updateStatus;

    public int Floor
    {
        get => floor;
        set => floor = value;
    }

    public bool UpdateStatus
    {
        get => updateStatus;
        set => updateStatus = value;
    }

    public CorridorsResponeData()
    {
        floor = 1;
        updateStatus = false;
    }

    public CorridorsResponeData(int floor,bool status)
    {
        this.floor = floor;
        updateStatus = status;
    }
}
