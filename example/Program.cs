/*
 * Runs one whole inspection against the scene from Scene.Build and prints what the board and the
 * vehicle show after each step. Each area gets a heading message. The vehicle then drives until
 * its Follower speed is 0, the area gets a result with photo and telemetry, and setSpeed starts
 * the vehicle again. A last drive brings it back. Afterwards it clicks a model part, opens the
 * report only if the report button has been enabled, and ends with the clearing calls and an error
 * message.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The start: the host's part in one inspection of three areas, printing what a person would see.
var (board, car) = Scene.Build();
// One frame runs every behaviour's Start before its Update, so the report button is already
// switched off here.
PlayerLoop.Frame(0.02f);
Console.WriteLine($"first frame: vehicle at {car.transform.position}");
board.pannelsIn();
board.addTableItem(Scene.Areas());
Scene.Wait();
Rows($"pannelsIn: board at scale {board.tablePannel.transform.localScale}; addTableItem:", board.table);

foreach (PlaneInitInfo area in Scene.Areas())
{
    // The id goes as a string, "1" for area 1, since RealTimeImageInfo.planeAreaID is a string.
    board.upgradeStatus(new RealTimeImageInfo { planeAreaID = "" + area.carAreaID, status = 0, areaName = area.areaName });
    Scene.Wait();
    Console.WriteLine($"\n{Cell(board.realTimeMsg)} | {area.modelAreaID} {Part(area.modelAreaID)}");
    Drive();
    Vector3 at = car.transform.position;
    // Only area 2, the wing, is reported with imageStatus 1.
    board.upgradeStatus(new RealTimeImageInfo { planeAreaID = "" + area.carAreaID, status = 1, imageStatus = area.carAreaID == 2 ? 1 : 0, image = Scene.Photo, areaName = area.areaName });
    // Battery falls by 4 per area (96, 92, 88), and the location is the stopped vehicle's
    // position.
    board.upgradeNumInfo(new RealTimeNum { battery = 100 - 4 * area.carAreaID, confidence = 0.95f, locationR = 90 * area.carAreaID, locationX = at.x, locationY = at.y, height = 350, speed = -0.25f });
    Scene.Wait();
    Console.WriteLine($"{Cell(board.realTimeMsg)} | photo {Cell(board.realTimePhoto)} | {area.modelAreaID} {Part(area.modelAreaID)} | scrollbar {board.scrollbar.value:F2} | report button {ReportButton().interactable}");
    // Children 1 to 10 of RealTimePannel are the ten fields after realTimeMsg, battery through
    // lantitudeZ, in the order Scene made them.
    Console.WriteLine("telemetry: " + string.Join(" ", Enumerable.Range(1, 10).Select(i => Cell(board.RealTimePannel.transform.GetChild(i).gameObject))));
    Rows("board:", board.table);
    car.gameObject.SendMessage("setSpeed", 3);
}
Console.WriteLine();
// Drives the last side back to the start.
Drive();

Console.Write("click on a model part: ");
board.plane.transform.Find("Wing").GetComponent<EventClick>().OnPointerClick(new PointerEventData());
if (ReportButton().interactable)
{
    board.goToReport();
    Scene.Wait();
    Console.WriteLine($"\ngoToReport: camera at {board.camera.transform.position}, isInOver {board.plane.transform.Find("floor1").GetComponent<ClickModel>().isInOver}, report at scale {board.overPannel.transform.localScale}, board at scale {board.tablePannel.transform.localScale}");
    Rows("report:", board.overPannel.GetComponent<OverPannelScripts>().table);
}

board.clearTableToStop();
Rows($"\nclearTableToStop: scrollbar {board.scrollbar.value:F2}, photo {Cell(board.realTimePhoto)}", board.table);
board.setErrorMsg("错误信息:小车连接中断");
Scene.Wait();
Console.WriteLine($"setErrorMsg: {Cell(board.realTimeMsg)} in {board.realTimeMsg.GetComponent<TextMeshProUGUI>().color}");
board.clearTable();
Rows($"clearTable: {Cell(board.realTimeMsg)}, battery {Cell(board.battery)}, report button {ReportButton().interactable}, rows:", board.table);

//小车控制器:行驶直到CarEvents让它停下
void Drive()
{
    // Only an exact speed of 0 ends the loop; each step is a 0.02 s frame.
    while (car.GetComponent<Follower>().speed != 0)
    {
        PlayerLoop.Frame(0.02f);
    }
    Console.WriteLine($"tip: {Cell(car.Content)} at {car.transform.position}");
}

string Cell(GameObject cell)
{
    Sprite sprite = cell.GetComponent<Image>()?.sprite;
    // A text cell prints its text; otherwise the cell needs an Image with a sprite, printed by
    // name, or as width x height when the sprite has no name.
    return cell.GetComponent<TextMeshProUGUI>()?.text ?? sprite.name ?? $"{sprite.texture.width}x{sprite.texture.height}";
}

Color Part(string modelAreaID) => board.plane.transform.Find(modelAreaID).GetComponent<Renderer>().material.color;

Button ReportButton() => board.buttonPannel.GetComponent<ButtonPannelEvent>().reportButton;

//打印表格中的行,第0个子物体是行模板
void Rows(string title, GameObject table)
{
    Console.WriteLine(title);
    for (int i = 1; i < table.transform.childCount; i++)
    {
        Transform row = table.transform.GetChild(i);
        Console.WriteLine("  | " + string.Join(" | ", Enumerable.Range(0, row.childCount).Select(j => Cell(row.GetChild(j).gameObject))) + " |");
    }
}
