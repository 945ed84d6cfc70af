/*
 * Single shared pool for elevator managers. The private constructor blocks outside creation, and
 * getInstance returns the instance held by the nested Holder class.
 */
using System.Xml.Serialization;
using UnityEngine;

public class ElevatorManagerPool : BaseManagersPool
{
    private ElevatorManagerPool()
    {
    }

    public static ElevatorManagerPool getInstance()
    {
        return Holder.INSTANCE;
    }

    private static class Holder
    {
        public static ElevatorManagerPool INSTANCE = new ElevatorManagerPool();
    }
}
