/*
 * Holds Inspector-assigned references to HUD panels, buttons, upgrade, skill and manager controls,
 * and the elevator and car progress belts. It has no logic of its own; the existing comments group
 * the fields by screen area.
 */
using UnityEngine;

public class NoviceGuidanceView : MonoBehaviour
{
    //左中上挂件钱面板
    public GameObject idleIncome;
    public GameObject superCoins;
    //左上按钮标志
    public GameObject buttonSign;
    /// <summary>
    /// Together with buttonSign, these belong to the top-left button group.
    /// </summary>
    public GameObject buttonWheel;
    public GameObject buttonData;
    public GameObject buttonMap;
    //左下 右下按钮标志
    public GameObject buttonAscension;
    //升级按钮
    public GameObject elevatorUpGradeBtn;
    public GameObject carUpGradeBtn;
    //升级技能
    public GameObject elevatorSkill;
    public GameObject carSkill;
    //雇佣经理
    public GameObject elevatorManager;
    public GameObject carManager;
    //接住钱按钮
    public GameObject groundCoins;
    //右中收益面板
    public GameObject elevatorProfitSpeed;
    public GameObject carProfitSpeed;
    //挖金币按钮
    public GameObject miningCoinsBtn;
    public GameObject miningSuperCoinsBtn;
    //开启大道
    public GameObject elevatorAvenue;
    //电梯按钮
    public GameObject elevator;
    //挖矿机
    public GameObject elevatorMiner;
    //小车按钮
    public GameObject car;
    //电梯腰带
    public GameObject elevatorProgress;
    //马车腰带
    public GameObject carProgress;

}
