/*
 * Checks the helpers that the other tests build on: Unix-second conversion and hh:mm:ss text in
 * TimeUtils, and XML saving and loading of save classes. It also checks bools kept as 1 or 0 in
 * the preferences file, and CountDownTimer driven by engine frames. Each save test starts from a
 * new save folder, so a load with no file gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own helpers that the jobs rest on: times, saved XML, preferences and the countdown.
/// </summary>
public class CoreTests
{
    [Fact]
    public void TimeUtilsCountsUnixSecondsAndFormatsHoursMinutesSeconds()
    {
        // One day and five seconds after the epoch in UTC gives 86405, with the value passed in as
        // local time.
        DateTime epochPlus = new DateTimeOffset(1970, 1, 2, 0, 0, 5, TimeSpan.Zero).LocalDateTime;
        Assert.Equal(86405, TimeUtils.ConvertDataTimeToLong(epochPlus));
        long tenMinutesAgo = TimeUtils.ConvertDataTimeToLong(DateTime.Now) - 600;
        // The range allows for the clock passing a second between the two readings.
        Assert.InRange(TimeUtils.SecondsSince(tenMinutesAgo), 600, 601);
        // 9000 s is 2 h 30 min.
        Assert.Equal("02:30:00", TimeUtils.getTime(9000));
        Assert.Equal("00:01:05", TimeUtils.getTime(65));
    }

    [Fact]
    public void XmlOperationUtilRoundTripsSavedClassesAndGivesNullForNoFile()
    {
        Game.NewSaveFolder();
        XmlOperationUtil xml = XmlOperationUtil.GetInstance();
        Assert.Null(xml.LoadXML(typeof(List<CorridorData>)));

        CorridorData floor = new CorridorData(3) { CoinCount = 12.5, YieldSpeed = 4800000, HaveManager = true };
        xml.SaveData(new List<CorridorData> { floor }, typeof(List<CorridorData>));
        xml.SaveData(new TopTitleData { SuperCash = 7 }, typeof(TopTitleData));

        List<CorridorData> loaded = (List<CorridorData>)xml.LoadXML(typeof(List<CorridorData>));
        Assert.Equal(3, loaded[0].Floor);
        // Grade was not set, so the loaded 1 is the constructor's default.
        Assert.Equal(1, loaded[0].Grade);
        Assert.Equal((BigDecimal)12.5, loaded[0].CoinCount);
        Assert.Equal("4.8M", loaded[0].YieldSpeed.ToString());
        Assert.True(loaded[0].HaveManager);
        Assert.Equal(7, ((TopTitleData)xml.LoadXML(typeof(TopTitleData))).SuperCash);

        File.WriteAllText(Path.Combine(Application.persistentDataPath, "GroundData.xml"), "not xml");
        // A file that is not XML loads as null instead of throwing.
        Assert.Null(xml.LoadXML(typeof(GroundData)));
    }

    [Fact]
    public void PlayerPrefsUtilKeepsBoolsAsOneOrZeroUnderTheSameKey()
    {
        Game.NewSaveFolder();
        Assert.True(PlayerPrefsUtil.GetBool("k", true));
        PlayerPrefsUtil.SetBool("k", true);
        Assert.Equal(1, PlayerPrefs.GetInt("k"));
        PlayerPrefsUtil.SetFloat("f", 2.5f);
        Assert.Equal(2.5f, PlayerPrefs.GetFloat("f"));
        Assert.Contains("k=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
    }

    [Fact]
    public void CountDownTimerTicksEachSecondOfGameTimeThenFinishesAndCancelStopsIt()
    {
        Engine.Reset();
        List<string> calls = new List<string>();
        // With 0.5 s frames, both timers report 3, 2 and 1 within the first 2.5 s, in creation
        // order. The second timer is cancelled before it ends, so only the first calls its finish.
        new CountDownTimer(7, 3, (type, left) => calls.Add(type + ":" + left), () => calls.Add("end"));
        CountDownTimer cancelled = new CountDownTimer(8, 3, (type, left) => calls.Add(type + ":" + left), () => calls.Add("never"));
        Engine.RunFrames(5, 0.5f);
        cancelled.Cancel();
        Engine.RunFrames(10, 0.5f);
        Assert.Equal(new[] { "7:3", "8:3", "7:2", "8:2", "7:1", "8:1", "end" }, calls);
    }
}
