/*
 * Each test builds a new scene in the constructor, which also runs one frame. It then calls the
 * board's public methods or runs frames for the vehicle and checks text, colours, scales and
 * positions. Cells reads row cells through their tags, which counts only active objects, so the
 * hidden template row never shows up. Info builds a status message with the test photo by default,
 * and CheckAll posts results for all three areas, with area 2 defective. Report reads the report
 * table, whose child 0 is the template.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene is shared by all objects: the tests run one after another, each on its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
    readonly ConfirmCanvasEvent board;
    readonly CarEvents car;
    readonly Follower follower;

    /// <summary>
    /// The first frame runs every Start and moves the vehicle 3 × 0.02 = 0.06 along the first side,
    /// which heads towards +y.
    /// </summary>
    public Tests()
    {
        (board, car) = Scene.Build();
        follower = car.GetComponent<Follower>();
        PlayerLoop.Frame(0.02f);
    }

    static TextMeshProUGUI Tmp(GameObject gameObject) => gameObject.GetComponent<TextMeshProUGUI>();

    static string[] Cells(string tag) => GameObject.FindGameObjectsWithTag(tag).Select(g => Tmp(g).text).ToArray();

    /// <summary>
    /// areaName is "区域" plus the id, which the report test reads back as "区域2".
    /// </summary>
    static RealTimeImageInfo Info(string id, int status, int imageStatus = 0, string image = Scene.Photo) => new RealTimeImageInfo { planeAreaID = id, status = status, imageStatus = imageStatus, image = image, areaName = "区域" + id };

    Color Part(string modelAreaID) => board.plane.transform.Find(modelAreaID).GetComponent<Renderer>().material.color;

    bool ReportEnabled() => board.buttonPannel.GetComponent<ButtonPannelEvent>().reportButton.interactable;

    Transform Report() => board.overPannel.GetComponent<OverPannelScripts>().table.transform;

    void CheckAll()
    {
        board.addTableItem(Scene.Areas());
        board.upgradeStatus(Info("1", 1, 0));
        board.upgradeStatus(Info("2", 1, 1));
        board.upgradeStatus(Info("3", 1, 0));
    }

    [Fact]
    public void FollowerMovesBySpeedStaysAtZeroAndWrapsRound()
    {
        // Starting 0.06 along, speed 3 for 1 s gives y = -18.98 + 3.06; speed 0 stays there, and
        // speed 24, one full lap, wraps back to the same spot.
        foreach (float speed in new[] { 3f, 0, 24 })//24为路径全长
        {
            follower.speed = speed;
            PlayerLoop.Frame(1);
            Assert.Equal(-18.98f + 3.06f, car.transform.position.y, 3);
        }
    }

    [Fact]
    public void PassStopsAtEachCheckpointThenAtStart()
    {
        Vector3[] stops = car.Vector3s.Append(new Vector3(20.11f, -18.98f, -2.85f)).ToArray();
        for (int i = 0; i < stops.Length; i++)
        {
            // The frame cap stops the test after 200 simulated seconds if the vehicle never halts.
            for (int frame = 0; follower.speed != 0; frame++)
            {
                Assert.True(frame < 10000);
                PlayerLoop.Frame(0.02f);
            }
            Assert.Equal(i < 3 ? "到达第" + (i + 1) + "号检测点,等待图片上传..." : "巡检结束", Tmp(car.Content).text);
            // Closeness is |dx| + |dy| within 0.1.
            Assert.InRange(Math.Abs(car.transform.localPosition.x - stops[i].x) + Math.Abs(car.transform.localPosition.y - stops[i].y), 0, 0.1f);
            follower.speed = 3;
        }
        // From the start, 12 in 1 s covers two 6-long sides and lands at the second checkpoint.
        follower.speed = 12;//一步越过第1号点
        PlayerLoop.Frame(1);
        Assert.StartsWith("到达第2号", Tmp(car.Content).text);
    }

    [Fact]
    public void SetSpeedSetsAStoppedVehicleGoing()
    {
        follower.speed = 0;
        car.gameObject.SendMessage("setSpeed", 3);
        PlayerLoop.Frame(1);
        Assert.Equal(-18.98f + 3.06f, car.transform.position.y, 3);
    }

    [Fact]
    public void ClickOnAModelPartPrintsItsName()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        board.plane.transform.Find("Wing").GetComponent<EventClick>().OnPointerClick(new PointerEventData());
        // Trim drops the line ending that print adds.
        Assert.Equal("点击了：：Wing", output.ToString().Trim());
    }

    [Fact]
    public void PannelsInAndOutScaleThePanels()
    {
        board.pannelsIn();
        // Wait gives the 0.5 s scale tweens time to finish.
        Scene.Wait();
        Assert.Equal(new Vector3(1, 1, 1), board.tablePannel.transform.localScale);
        Assert.Equal(new Vector3(1, 1, 1), board.rightPannel.transform.localScale);
        board.pannelsOut();
        Scene.Wait();
        Assert.Equal(new Vector3(0, 0, 0), board.tablePannel.transform.localScale);
        Assert.Equal(new Vector3(0, 0, 0), board.rightPannel.transform.localScale);
    }

    [Fact]
    public void AddTableItemAddsAWaitingRowPerAreaAndHandsTheMapOn()
    {
        board.addTableItem(Scene.Areas());
        Assert.Equal(new[] { "1", "2", "3" }, Cells("ItemPoint"));
        Assert.Equal(new[] { "机头", "机翼", "机尾" }, Cells("ItemName"));
        Assert.Equal(new[] { "等待检测", "等待检测", "等待检测" }, Cells("ItemStatus"));
        board.upgradeStatus(Info("3", 0));
        Assert.Equal(board.heightLightColor, Part("Tail"));
        // A second call appends, so index 3 is the first row of the new batch.
        board.addTableItem(Scene.Areas());//上次的行还在
        Assert.Equal("1", Cells("ItemPoint")[3]);
    }

    [Fact]
    public void UpgradeStatusShowsHeadingThereThenTheResult()
    {
        board.addTableItem(Scene.Areas());
        board.upgradeStatus(Info("2", 0));
        // Wait lets the message finish before it is read.
        Scene.Wait();
        Assert.Equal("实时信息:小车正在前往2号点...", Tmp(board.realTimeMsg).text);
        board.upgradeStatus(Info("2", 1, 1));
        // Area 1 is posted after area 2, yet the statuses still read in row order 1, 2, 3.
        board.upgradeStatus(Info("1", 1, 0));
        Assert.Equal(new[] { "检测良好", "存在缺陷", "等待检测" }, Cells("ItemStatus"));
        Assert.Equal(Color.red, Tmp(GameObject.FindGameObjectsWithTag("ItemStatus")[1]).color);
        Assert.Same(board.wrongSprite, GameObject.FindGameObjectsWithTag("ItemInspect")[1].GetComponent<Image>().sprite);
        Assert.Equal(3, board.realTimePhoto.GetComponent<Image>().sprite.texture.width);
        Assert.Equal(board.overLightColor, Part("Wing"));
        // With two of three areas checked, the scrollbar is expected at 1/3.
        Assert.Equal(1f / 3, board.scrollbar.value, 3);
        Assert.False(ReportEnabled());
        board.upgradeStatus(Info("3", 1, 0));
        Assert.True(ReportEnabled());
    }

    [Fact]
    public void UpgradeNumInfoShowsTheTelemetryWithItsUnits()
    {
        board.upgradeNumInfo(new RealTimeNum { battery = 80, speed = -0.5f, height = 300, locationR = 45 });
        Assert.Equal(new[] { "80%", "0.5m/s", "300mm", "45°" }, new[] { board.battery, board.speed, board.height, board.locationR }.Select(g => Tmp(g).text));
    }

    [Fact]
    public void GoToReportShowsTheReport()
    {
        CheckAll();
        board.goToReport();
        // Calling twice must not double the rows: the 4 children are the template plus 3, as
        // Destroy here detaches the old clones at once.
        board.goToReport();
        Scene.Wait();
        Assert.True(board.plane.transform.Find("floor1").GetComponent<ClickModel>().isInOver);
        Assert.Equal(new Vector3(0, 40, -30), board.camera.transform.position);
        Assert.Equal(new Vector3(1, 1, 1), board.overPannel.transform.localScale);
        Assert.Equal(4, Report().childCount);
        // Child 2 is the second area's row, since child 0 is the template.
        Assert.Equal(new[] { "2", "区域2", "存在缺陷" }, new[] { "Point", "Name", "Status" }.Select(cell => Tmp(Report().GetChild(2).Find(cell).gameObject).text));
    }

    [Fact]
    public void MessagesAreTypedInWhiteAndRed()
    {
        board.setErrorMsg("错误");
        Scene.Wait();
        Assert.Equal("错误", Tmp(board.realTimeMsg).text);
        Assert.Equal(Color.red, Tmp(board.realTimeMsg).color);
        board.setRealTimeMsg("实时信息");
        // After 0.25 s, 2 of the 4 characters are expected, while the colour has already turned
        // white.
        PlayerLoop.Frame(0.25f);
        Assert.Equal("实时", Tmp(board.realTimeMsg).text);
        Assert.Equal(Color.white, Tmp(board.realTimeMsg).color);
    }

    [Fact]
    public void ClearTableToStopKeepsTheRowsAndTheResults()
    {
        CheckAll();
        board.clearTableToStop();
        Assert.Equal(1, board.scrollbar.value);
        Assert.Equal(new[] { "等待检测", "等待检测", "等待检测" }, Cells("ItemStatus"));
        // The status colour goes back to the waiting colour, RGB 14, 146, 236.
        Assert.Equal(new Color(14 / 255f, 146 / 255f, 236 / 255f), Tmp(GameObject.FindGameObjectsWithTag("ItemStatus")[1]).color);
        board.goToReport();
        // The results survive: the report still gets 3 rows.
        Assert.Equal(4, Report().childCount);
    }

    [Fact]
    public void ClearTableTakesTheRowsAndTheResultsAway()
    {
        CheckAll();
        board.clearTable();
        Assert.Empty(Cells("ItemPoint"));
        Assert.Equal("—", Tmp(board.battery).text);
        Assert.False(ReportEnabled());
        board.goToReport();
        // Only the template remains, so the results went too.
        Assert.Equal(1, Report().childCount);
    }

    [Fact]
    public void BadMessagesThrowOrLeaveTheRow()
    {
        List<PlaneInitInfo> areas = Scene.Areas();
        areas[2].carAreaID = 1;
        Assert.Throws<ArgumentException>(() => board.addTableItem(areas));
        // Clears whatever the failed call left before the next add.
        board.clearTable();
        board.addTableItem(Scene.Areas());
        Assert.Throws<KeyNotFoundException>(() => board.upgradeStatus(Info("4", 1)));
        Assert.Throws<FormatException>(() => board.upgradeStatus(Info("1", 1, 0, "no image")));
        // An imageStatus of 2 changes nothing in the row.
        board.upgradeStatus(Info("2", 1, 2));
        Assert.Equal("等待检测", Cells("ItemStatus")[1]);
    }
}
