/*
 * Reads the elevator manager at index 0 from the shared pool. On a skill button press, it sets the
 * skill end time to now plus the skill duration, and the cooling end time to that end plus the
 * cool duration.
 */
using System;
using UnityEngine;

public class ElevatorManagerModel : MonoBehaviour
{
    public ManagerData CurManager
    {
        get { return ElevatorManagerPool.getInstance().FindCurManager(0); }
    }

    public void SkillBtnClick()
    {
        CurManager.accelerateEndTime = DateTime.Now.AddSeconds(CurManager.skillDurtion);
        CurManager.coolingEndTime = CurManager.accelerateEndTime.AddSeconds(CurManager.coolDurtion);
    }
}
