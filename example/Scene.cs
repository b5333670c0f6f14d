/*
 * Build removes the parentless objects of the previous build. It then makes, in order, the canvas
 * with an information panel, the vehicle on a closed path, the board with its hidden panels, table
 * template, placeholder sprites and telemetry texts, the camera, the report panel and the plane
 * model. Board fields are filled by name through reflection, so those object names double as field
 * names. Areas supplies both the rows callers post and the plane's part names, so the two must
 * match for the part lookups.
 */
using System.Collections.Generic;
using PathCreation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity scene: builds its objects with the names, tags, components and fields that the
/// scripts expect, and hands back the board and the vehicle. A new build takes the last one away.
/// </summary>
public static class Scene
{
    //小车上传的3x2 PNG
    public const string Photo = "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAADklEQVR42mP4DwMMcBYAs2AR7yvfVyQAAAAASUVORK5CYII=";
    /// <summary>
    /// Only objects made with no parent are kept; destroying them takes their children with them.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    //小车上报的检测区域,modelAreaID为飞机模型部件名
    public static List<PlaneInitInfo> Areas() => new List<PlaneInitInfo>
    {
        new PlaneInitInfo { carAreaID = 1, modelAreaID = "Nose", areaName = "机头" },
        new PlaneInitInfo { carAreaID = 2, modelAreaID = "Wing", areaName = "机翼" },
        new PlaneInitInfo { carAreaID = 3, modelAreaID = "Tail", areaName = "机尾" },
    };

    //等待补间动画(0.5秒)播完
    public static void Wait()
    {
        // 30 frames of 0.02 s make 0.6 s, a little over the tween; every behaviour updates
        // meanwhile, so a vehicle moving at speed 3 goes 1.8 further.
        for (int i = 0; i < 30; i++)
        {
            PlayerLoop.Frame(0.02f);
        }
    }

    public static (ConfirmCanvasEvent board, CarEvents car) Build()
    {
        foreach (GameObject root in roots)
        {
            Object.Destroy(root);
        }
        roots.Clear();

        GameObject canvas = Make("Canvas");
        GameObject information = Make("Information_Panel", canvas);
        foreach (string name in new[] { "TypeText", "PlaneDrop", "SizeText", "SizeDrop", "Confirm", "Cancel", "TipText", "Image" })
        {
            Make(name, information);
        }

        // Start and checkpoints are corners of a 6 by 6 square, so the path runs 6 + 6 + 6 + 6 =
        // 24 and a lap at speed 3 takes 8 s.
        Vector3 start = new Vector3(20.11f, -18.98f, -2.85f);
        Vector3[] checkpoints = { new Vector3(20.11f, -12.98f, -2.85f), new Vector3(14.11f, -12.98f, -2.85f), new Vector3(14.11f, -18.98f, -2.85f) };
        GameObject vehicle = Make("Car");
        Follower follower = vehicle.AddComponent<Follower>();
        follower.pathCreator = Make("Path").AddComponent<PathCreator>();
        // Repeating start as the last point closes the loop.
        follower.pathCreator.path = new VertexPath(start, checkpoints[0], checkpoints[1], checkpoints[2], start);
        follower.speed = 3;
        CarEvents car = vehicle.AddComponent<CarEvents>();
        car.Vector3s = checkpoints;
        car.Content = Text("Content", canvas);
        car.Content.AddComponent<TipScript>();

        ConfirmCanvasEvent board = Make("ConfirmCanvas", canvas).AddComponent<ConfirmCanvasEvent>();
        //面板开始时隐藏(缩放为0);Unity场景按字段名设置,这里也一样
        foreach (string name in new[] { "baseInfoPannel", "realTimePhoto", "tablePannel", "RealTimePannel", "ButtonPannel", "middlePannel", "rightPannel" })
        {
            GameObject panel = Make(name, board.gameObject);
            panel.transform.localScale = new Vector3(0, 0, 0);
            // Set throws unless each name is a public field of ConfirmCanvasEvent, since GetField
            // then gives null.
            Set(board, name, panel);
        }
        board.realTimePhoto.AddComponent<Image>();
        // Both fields point at the same panel.
        board.buttonPannel = board.ButtonPannel;

        // Row template: its cells carry tags so FindGameObjectsWithTag can collect them, and
        // Inspect alone is an Image.
        board.table = Make("Table", board.tablePannel);
        board.tableItem = Make("Item", board.table);
        Text("Point", board.tableItem).tag = "ItemPoint";
        Text("Name", board.tableItem).tag = "ItemName";
        Make("Inspect", board.tableItem).AddComponent<Image>().gameObject.tag = "ItemInspect";
        Text("Status", board.tableItem).tag = "ItemStatus";
        Text("Reason", board.tableItem).tag = "ItemReason";
        board.scrollbar = Make("Scrollbar", board.tablePannel).AddComponent<Scrollbar>();
        foreach (string name in new[] { "goodSprite", "waitSprite", "wrongSprite", "baseImg" })
        {
            Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));//空白占位图
            // The name is what Program's Cell prints for these sprites.
            sprite.name = name;
            Set(board, name, sprite);
        }
        board.heightLightColor = new Color(1, 0.92f, 0.016f);
        board.overLightColor = new Color(0, 0.5f, 1);

        // Order matters: Program reads children 1 to 10 as the telemetry after realTimeMsg.
        foreach (string name in new[] { "realTimeMsg", "battery", "confidence", "speed", "height", "locationR", "locationX", "locationY", "lantitudeX", "lantitudeY", "lantitudeZ" })
        {
            Set(board, name, Text(name, board.RealTimePannel));
        }
        board.buttonPannel.AddComponent<ButtonPannelEvent>().reportButton = Make("ReportButton", board.buttonPannel).AddComponent<Button>();

        board.camera = Make("Main Camera");
        // The tests expect goToReport to bring the camera here.
        board.camera.AddComponent<CameraEventCustom>().plane1OverPosition = new Vector3(0, 40, -30);

        board.overPannel = Make("OverPannel", canvas);
        board.overPannel.transform.localScale = new Vector3(0, 0, 0);
        OverPannelScripts report = board.overPannel.AddComponent<OverPannelScripts>();
        // The report template needs the child names Point, Name, Image and Status that InitTable
        // looks up, and carries no tags, so the tag searches never count report rows.
        report.table = Make("Table", board.overPannel);
        report.tableItem = Make("Item", report.table);
        Text("Point", report.tableItem);
        Text("Name", report.tableItem);
        Make("Image", report.tableItem).AddComponent<Image>();
        Text("Status", report.tableItem);

        board.plane = Make("Plane");
        board.plane.AddComponent<PlaneSurfaceEvent>();
        Make("floor1", board.plane).AddComponent<ClickModel>();
        // Each part is named by modelAreaID so Find can reach it, with a Renderer whose material
        // colour shows state and an EventClick for clicks.
        foreach (PlaneInitInfo area in Areas())
        {
            GameObject part = Make(area.modelAreaID, board.plane);
            part.AddComponent<Renderer>();
            part.AddComponent<EventClick>();
        }
        return (board, car);
    }

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject gameObject = new GameObject(name);
        if (parent == null)
        {
            roots.Add(gameObject);
        }
        else
        {
            gameObject.transform.parent = parent.transform;
        }
        return gameObject;
    }

    static GameObject Text(string name, GameObject parent)
    {
        GameObject text = Make(name, parent);
        text.AddComponent<TextMeshProUGUI>();
        return text;
    }

    static void Set(ConfirmCanvasEvent board, string field, object value) => typeof(ConfirmCanvasEvent).GetField(field).SetValue(board, value);
}
