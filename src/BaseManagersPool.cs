/*
 * Keeps every manager record in one list plus a second list of those not in use, and moves records
 * between the two as managers are hired, replaced or dismissed. InitPool must run first: it adopts
 * the caller's list, builds the idle list from records whose isUsing is false, and seeds the id
 * counter. AddManager creates a record with random stats from SetType and makes it active only if
 * FindCurManager finds no active one. Employ and CancelEmploy first end any running skill through
 * CancelSkill, then flip isUsing flags and update the idle list. The base FindCurManager ignores
 * floor and returns the first record with isUsing set; it is virtual.
 */
using System.Collections.Generic;
using BFF;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using UniRx.Async;

public class BaseManagersPool
{
    /// <summary>
    /// The caller's list itself, adopted by InitPool; records are added here but never removed.
    /// </summary>
    protected List<ManagerData> managerList;
    /// <summary>
    /// Idle records in the order they became idle; ManagerListView maps row i to entry i, so
    /// additions must go to the end.
    /// </summary>
    protected List<ManagerData> noWorkList;
    /// <summary>
    /// Set to the list count by InitPool and pre-incremented by AddManager, so with 3 loaded
    /// records the next new id is 4; EmployManagerCost also prices from it.
    /// </summary>
    protected int curId;


    public List<ManagerData> NoWorkList
    {
        get
        {
            return noWorkList;
        }
    }

    public List<ManagerData> ManagerDatas
    {
        get
        {
            return this.managerList;
        }
    }

    public void InitPool(List<ManagerData> managerList)
    {
        this.managerList = managerList;
        this.noWorkList = new List<ManagerData>();

        for (int i = 0; i < managerList.Count; i++)
        {
            ManagerData tempData = managerList[i];
            if (!tempData.isUsing)
            {
                this.noWorkList.Add(tempData);
            }
        }

        // Assumes loaded ids run from 1 to Count, so the next id continues after them.
        this.curId = managerList.Count;
    }

    public virtual void AddManager(int floor)
    {
        ManagerData tempData = new ManagerData();
        // The new record's isUsing is still false here, so the FindCurManager check below cannot
        // find the record itself.
        tempData.managerId = ++this.curId;
        SetType(tempData);
        this.managerList.Add(tempData);

        if (this.FindCurManager(floor) == null)
        {
            tempData.isUsing = true;
        }
        else
        {
            tempData.isUsing = false;
            // Appended at the end, which is why ManagerListView inserts a row at NoWorkList.Count
            // - 1.
            this.noWorkList.Add(tempData);
        }
    }

    protected void SetType(ManagerData managerData){
        System.Random rd = new System.Random();
        
        // type is 1 to 10: 1-3 junior, 4-5 middle and 6-7 senior accelerators (70% in all), then
        // 8, 9 and 10 for the three discount tiers at 10% each; simpleType (0 or 1) picks one of
        // two portraits per accelerator tier.
        int type = rd.Next(10) + 1;
        int simpleType = rd.Next(2);
        if(type <= 7){
            managerData.skillType = ManagerData.SKILL_ACCELERATE;
            if(type <= 3){
                if(simpleType == 0){
                    managerData.name = "迪尔";
                    managerData.imageId = 1;
                }else{
                    managerData.name = "李丽莎";
                    managerData.imageId = 4;
                }
                
                managerData.level = "初级";
                managerData.multiplySpeed = ManagerData.MULTIPLY_SPEED_THREE;
                // coolDurtion is in seconds, as CancelSkill adds it with AddSeconds: 300 here, 600
                // and 1200 for the higher tiers.
                managerData.coolDurtion = 10 * 30;
                managerData.skillDurtion = 1 * 60 * 3;
            }else if(type <= 5){
                if(simpleType == 0){
                    managerData.name = "乔治";
                    managerData.imageId = 2;
                }else{
                    managerData.name = "海瑟薇";
                    managerData.imageId = 5;
                }
                
                managerData.level = "中级";
                managerData.multiplySpeed = ManagerData.MULTIPLY_SPEED_FIVE;
                managerData.coolDurtion = 10 * 60;
                managerData.skillDurtion = 1 * 60 * 5;
            }else{
                if(simpleType == 0){
                    managerData.name = "班尼";
                    managerData.imageId = 3;
                }else{
                    managerData.name = "斯嘉丽";
                    managerData.imageId = 6;
                }
                
                managerData.level = "高级";
                managerData.multiplySpeed = ManagerData.MULTIPLY_SPEED_SEVEN;
                managerData.coolDurtion = 10 * 60 * 2;
                managerData.skillDurtion = 1 * 60 * 10;
            }

            // For example, multiplySpeed 5 gives the text "加速5x".
            managerData.description = "加速" + (int)managerData.multiplySpeed + "x";
        }else{
            managerData.skillType = ManagerData.SKILL_DISCOUNT;

            if(type == 8){
                managerData.name = "哥达";
                managerData.imageId = 7;
                managerData.level = "初级";
                managerData.reduceCostPercent = ManagerData.REDUCE_COST_30;
                managerData.coolDurtion = 10 * 30;
                managerData.skillDurtion = 1 * 60 * 3;
            }

            if(type == 9){
                managerData.name = "查德";
                managerData.imageId = 8;
                managerData.level = "中级";
                managerData.reduceCostPercent = ManagerData.REDUCE_COST_50;
                managerData.coolDurtion = 10 * 60;
                managerData.skillDurtion = 1 * 60 * 5;
            }

            if(type == 10){
                managerData.name = "钱德勒";
                managerData.imageId = 9;
                managerData.level = "高级";
                managerData.reduceCostPercent = ManagerData.REDUCE_COST_70;
                managerData.coolDurtion = 10 * 60 * 2;
                managerData.skillDurtion = 1 * 60 * 10;
            }

            // reduceCostPercent 0.30 rounds to 30, giving "-30% 升级费用".
            managerData.description = "-" + Math.Round(managerData.reduceCostPercent * 100) + "% 升级费用";
        }
    }

    /// <summary>
    /// Linear search over all records, returning null when no id matches.
    /// </summary>
    public ManagerData FindById(int id)
    {
        for (int i = 0; i < this.managerList.Count; i++)
        {
            if (this.managerList[i].managerId == id)
            {
                return this.managerList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The base version ignores floor, so at most one record per pool counts as current.
    /// </summary>
    public virtual ManagerData FindCurManager(int floor)
    {
        for (int i = 0; i < this.managerList.Count; i++)
        {
            if (this.managerList[i].isUsing)
            {
                return this.managerList[i];
            }
        }

        return null;
    }

    public virtual void Employ(ManagerData chooseItem, int floor)
    {
        if(chooseItem == null){
            return;
        }
        // Must run before the swap below, since CancelSkill acts on whichever manager is current
        // at the time.
        this.CancelSkill(floor);

        ManagerData curManager = FindCurManager(floor);
        if(curManager != null){
            curManager.isUsing = false;
            // The replaced manager goes to the end of the idle list.
            noWorkList.Add(curManager);
        }

        chooseItem.isUsing = true;
        // List.Remove does nothing if chooseItem is not in the idle list.
        noWorkList.Remove(chooseItem);
    }

    /// <summary>
    /// Stops any running skill, then returns the current manager to the end of the idle list; does
    /// nothing without a current manager.
    /// </summary>
    public void CancelEmploy(int floor){
        CancelSkill(floor);
        
        ManagerData curManager = FindCurManager(floor);
        if(curManager == null){
            return;
        }
        curManager.isUsing = false;
        noWorkList.Add(curManager);
    }


    /// <summary>
    /// Grows fourfold per manager created: curId 1 costs 100, curId 3 costs 100 × 16 = 1600; curId
    /// 0 or below costs 0.
    /// </summary>
    public BigDecimal EmployManagerCost(){
        if(curId <= 0)
            return 0;
        return 100 * BigDecimal.Pow(4, curId - 1).GetWholePart();
    }

    //取消技能
    public void CancelSkill(int floor){
        ManagerData curManager = FindCurManager(floor);
        if(curManager == null){
            return;
        }
        DateTime curTime = DateTime.Now;
        // Only a skill still running (end time in the future) is cut short, and its cooldown
        // restarts from now; a finished skill keeps its cooldown.
        if(curManager.accelerateEndTime > curTime){
            curManager.accelerateEndTime = curTime;
            curManager.coolingEndTime = curTime.AddSeconds(curManager.coolDurtion);
        }
    }
}
