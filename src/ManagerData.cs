/*
 * Serializable record of one manager: id and portrait, a skill of type accelerate (uses
 * multiplySpeed) or discount (uses reduceCostPercent), its timing, and whether it is assigned.
 * BaseManagersPool.SetType fills it, and the level string chooses the display colour.
 */
using BFF;
using ClassicSample;
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

using UniRx.Async;

[Serializable]
public class ManagerData
{
    public const int SKILL_ACCELERATE = 1;
    public const int SKILL_DISCOUNT = 2;
    public const int SKILL_DURTION = 1 * 60;
    public const int COOL_DURTION = 10;

    public const float MULTIPLY_SPEED_DEFAULT = 1F;
    public const float MULTIPLY_SPEED_THREE = 3F;
    public const float MULTIPLY_SPEED_FIVE = 5F;
    public const float MULTIPLY_SPEED_SEVEN = 7F;

    public const float REDUCE_COST_30 = 0.30F;
    public const float REDUCE_COST_50 = 0.50F;
    public const float REDUCE_COST_70 = 0.70F;

    public int managerId;
    public int imageId;
    public string name;
    public string level;
    public string description;
    public int skillType;
    /// <summary>
    /// CancelSkill treats a value in the future as a skill still running.
    /// </summary>
    public DateTime accelerateEndTime;
    /// <summary>
    /// Set to now plus coolDurtion seconds when a running skill is cut short.
    /// </summary>
    public DateTime coolingEndTime;
    public float multiplySpeed;
    public float reduceCostPercent;
    public bool isUsing;
    public int floor;
    public int skillDurtion;
    /// <summary>
    /// Seconds, added with AddSeconds in BaseManagersPool.CancelSkill.
    /// </summary>
    public int coolDurtion;

    /// <summary>
    /// Placeholder text, overwritten by SetType for new managers; isUsing stays false.
    /// </summary>
    public ManagerData(){
        name = "haha";
        level = "初级";
        description = "hahahahaha";
    }

    /// <summary>
    /// Any level other than the three known ones keeps the default, the same green as 高级.
    /// </summary>
    public string getLevelColor()
    {
        string color = "#7ef85c";
        switch (this.level)
        {
            case "初级":
                color = "#54e9ff";
                break;
            case "中级":
                color = "#fff160";
                break;
            case "高级":
                color = "#7ef85c";
                break;
        }

        return color;
    }

}
