/*
 * Routes manager lookups by type to one of three pools: -2 to the car pool, -1 to the elevator
 * pool, and any other value, such as a floor number, to the mine pool. It also stamps skill end
 * times and keeps at most one countdown timer per type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class ManagerModel
{
    //3个type(-1为升级经理，-2为车的经理，等于腰牌的编号)
    public const int MANAGER_TYPE_ELEVATOR = -1;
    public const int MANAGER_TYPE_CAR = -2;
 
    public ManagerData CurManager(int type)
    {
        switch (type)
        {
            case MANAGER_TYPE_CAR:
                return CarManagerPool.getInstance().FindCurManager(type);
            case MANAGER_TYPE_ELEVATOR:
                return ElevatorManagerPool.getInstance().FindCurManager(type);
            default:
                return MineManagerPool.getInstance().FindCurManager(type);
        }
    }
 
    public void ChangeSkillTime(int type)
    {
        // The active phase ends skill duration from now and cooling follows it. With 30 and 60
        // seconds, acceleration ends at now+30s and cooling at now+90s.
        CurManager(type).accelerateEndTime = DateTime.Now.AddSeconds(CurManager(type).skillDurtion);
        CurManager(type).coolingEndTime = CurManager(type).accelerateEndTime.AddSeconds(CurManager(type).coolDurtion);
    }
 
    private Dictionary<int,CountDownTimer> timers = new Dictionary<int, CountDownTimer>();
    
    public void AddTimer(int type, CountDownTimer timer)
    {
        CountDownTimer existingTimer;
        if (timers.TryGetValue(type,out existingTimer))
        {
            existingTimer.Cancel();
            timers[type] = timer;
        }
        else
        {
            timers.Add(type,timer);
        }
    }
}
