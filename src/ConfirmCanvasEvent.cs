/*
 * Drives the inspection dashboard: a result table, a live photo, telemetry fields and status text,
 * fed by messages about the run. addTableItem builds one table row per area and fills
 * planeToModel, which it also hands to PlaneSurfaceEvent. It must run before upgradeStatus, which
 * indexes those rows and that map for each travel or finished-inspection message, records an
 * OverPannelPojo per finished point and enables the report button when the count reaches the
 * total. goToReport passes the collected entries to the over panel. clearTableToStop resets the
 * row statuses in place, while clearTable destroys the rows and clears the collected results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class ConfirmCanvasEvent : MonoBehaviour
{

    [SerializeField]
    public GameObject plane;//整架飞机
    /// <summary>
    /// Maps each carAreaID from the init list to its modelAreaID. Dictionary.Add throws if two init
    /// entries share a carAreaID.
    /// </summary>
    private IDictionary<int,string> planeToModel = new Dictionary<int,string>();//模型对应区域

    /// <summary>
    /// Holds one entry per finished inspection across the run. It is emptied only by clearTable and
    /// is read by goToReport.
    /// </summary>
    private List<OverPannelPojo> overPannelPojos = new List<OverPannelPojo> ();
    public GameObject baseInfoPannel;//基本信息面板
    public GameObject realTimePhoto;//实时图片
    public GameObject tablePannel;//表格面板
    public GameObject RealTimePannel;//实时信息面板
    public GameObject ButtonPannel;//操作面板
    public GameObject middlePannel;//中间面板
    public GameObject rightPannel;//右边面板

    //表格的表格
    public GameObject table;//表格
    public GameObject tableItem;//一行
    /// <summary>
    /// The cell arrays run parallel to prefabList: index i of each array is a cell of row i, which
    /// was built from infoList[i].
    /// </summary>
    GameObject[] pointList;//点位
    GameObject[] nameList;//区域名称
    GameObject[] inspectList;//检查类型
    GameObject[] statusList;//检查结果
    GameObject[] reasonList;//原因
    private List<GameObject> prefabList;

    public Sprite goodSprite;
    public Sprite waitSprite;
    public Sprite wrongSprite;

    public GameObject camera;
    //表格绘制完成

    //实时信息面板
    public GameObject realTimeMsg;//实时信息表
    public GameObject battery;//电量表
    public GameObject confidence;

    public GameObject speed;
    public GameObject height;
    public GameObject locationR;
    public GameObject locationX;
    public GameObject locationY;
    public GameObject lantitudeX;
    public GameObject lantitudeY;
    public GameObject lantitudeZ;
    //实时信息表示

    //结束面板
    public GameObject overPannel;
    public Scrollbar scrollbar;

    //不检查时实时图片
    public Sprite baseImg;//空白


    private void Start()
    {
        prefabList = new List<GameObject>();
    }

    /// <summary>
    /// Five panels tween to full scale over 0.5 s, while the middle and right panels snap at once.
    /// pannelsOut mirrors this with zero scale.
    /// </summary>
    public void pannelsIn()
    {
        baseInfoPannel.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        realTimePhoto.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        tablePannel.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        RealTimePannel.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        ButtonPannel.transform.DOScale(new Vector3(1, 1, 1), 0.5f);

        middlePannel.transform.localScale = new Vector3(1, 1, 1);
        rightPannel.transform.localScale = new Vector3(1, 1, 1);
    }

    public void pannelsOut()
    {
        baseInfoPannel.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        realTimePhoto.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        tablePannel.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        RealTimePannel.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        ButtonPannel.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        middlePannel.transform.localScale = new Vector3(0, 0, 0);
        rightPannel.transform.localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 检查开始时添加表格的项
    /// </summary>
    /// <param name="infoList"></param>
    public void addTableItem(List<PlaneInitInfo> infoList)
    {
        pointnum = 0;
        allPointNum = infoList.Count;
        prefabList.Clear();
        planeToModel.Clear();
        // A value of 1 puts the scrollbar at the top, matching the progress formula in
        // upgradeStatus when nothing has been checked yet.
        scrollbar.value = 1f;
        // The template is active only while cloning so each clone starts active. It is deactivated
        // before findInRows because FindGameObjectsWithTag returns only active objects.
        tableItem.SetActive(true);
        for (int k = 0; k < infoList.Count; k++)
        {
            GameObject prefab = GameObject.Instantiate(tableItem);

            // Assigning parent keeps the world transform, so the scale is reset to 1 after
            // reparenting.
            prefab.transform.parent = table.transform;
            prefab.transform.localScale = new Vector3(1, 1, 1);
            prefabList.Add(prefab);

        }
        tableItem.SetActive(false);
        pointList = findInRows("ItemPoint");
        nameList = findInRows("ItemName");
        inspectList = findInRows("ItemInspect");
        statusList = findInRows("ItemStatus");
        reasonList = findInRows("ItemReason");
        for (int i = 0; i < prefabList.Count; i++)
        {
            planeToModel.Add(infoList[i].carAreaID,infoList[i].modelAreaID);
            pointList[i].GetComponent<TextMeshProUGUI>().text = "" + infoList[i].carAreaID;
            nameList[i].GetComponent<TextMeshProUGUI>().text = infoList[i].areaName;
            inspectList[i].GetComponent<Image>().sprite = waitSprite;
            statusList[i].GetComponent<TextMeshProUGUI>().text = "等待检测";
            reasonList[i].GetComponent<TextMeshProUGUI>().text = "---";
        }
        plane.GetComponent<PlaneSurfaceEvent>().setPlaneToModel(planeToModel);

    }

    public Color heightLightColor;
    public Color overLightColor;
    public GameObject buttonPannel;
    public int allPointNum;
    int pointnum;//已经检测的点号
    /// <summary>
    /// 进行实时区域检测
    /// </summary>
    /// <param name="realTimeImageInfo"></param>
    public void upgradeStatus(RealTimeImageInfo realTimeImageInfo)
    {
        // planeAreaID is treated as 1-based and mapped to a 0-based row index, for example "3"
        // gives row 2. This assumes the rows were built in ID order.
        int index = System.Convert.ToInt32(realTimeImageInfo.planeAreaID) - 1;//0开始的
        int realPlaneAreaId = System.Convert.ToInt32(realTimeImageInfo.planeAreaID);//1开始的
        int status = realTimeImageInfo.status;//小车此刻的状态
        int imagestatus = realTimeImageInfo.imageStatus;
        // Only status 0 (travelling) and 1 (finished) are handled; other values change nothing.
        if (status == 0)//小车去往某个点
        {
            realTimeMsg.GetComponent<TextMeshProUGUI>().text = "";
            setRealTimeMsg("实时信息:小车正在前往" + realPlaneAreaId + "号点...");

            plane.GetComponent<PlaneSurfaceEvent>().setAreaColorByPlaneAreaID(realPlaneAreaId, heightLightColor,1);
        }
        else if (status == 1)//小车在区域内检查
        {
            pointnum++;
            // The scrollbar moves down as points finish. With 8 points and pointnum 2, the value
            // is 1 - 2/8 = 0.75.
            scrollbar.value = 1 - ((float)pointnum / allPointNum);
            Sprite sprite = base64ToSprite(realTimeImageInfo.image);

            plane.GetComponent<PlaneSurfaceEvent>().setAreaColorByPlaneAreaID( realPlaneAreaId,overLightColor,0);

            OverPannelPojo pojo = new OverPannelPojo ();
            pojo.planeAreaID = realPlaneAreaId;
            pojo.image = sprite;
            // Throws KeyNotFoundException if the ID was not among the carAreaIDs given to
            // addTableItem.
            pojo.modelAreaID = planeToModel[realPlaneAreaId];
            pojo.imagestatus = realTimeImageInfo.imageStatus;
            pojo.name = realTimeImageInfo.areaName;

            overPannelPojos.Add(pojo);
            // imageStatus 0 marks the row good and 1 marks a defect. Any other value leaves the
            // row and photo unchanged, but the entry is still recorded and counted.
            if (imagestatus == 0)
            {
                inspectList[index].GetComponent<Image>().sprite = goodSprite;
                statusList[index].GetComponent<TextMeshProUGUI>().text = "检测良好";
                statusList[index].GetComponent<TextMeshProUGUI>().color = Color.green;
                realTimePhoto.GetComponent<Image>().sprite = sprite;
                    }
            else if (imagestatus == 1)
            {
                inspectList[index].GetComponent<Image>().sprite = wrongSprite;
                statusList[index].GetComponent<TextMeshProUGUI>().text = "存在缺陷";
                statusList[index].GetComponent<TextMeshProUGUI>().color = Color.red;
                realTimePhoto.GetComponent<Image>().sprite = sprite;

            }
            setRealTimeMsg("");
            setRealTimeMsg("实时信息:小车正在 " + realPlaneAreaId + "点工作...");
            // This counts finished messages, not distinct areas, so a repeated message for the
            // same area also moves it toward the total.
            if (pointnum == allPointNum)
            {
                buttonPannel.GetComponent<ButtonPannelEvent>().SetReportButtonEnable(true);
            }

        }

    }

    /// <summary>
    /// Marks the floor model as being in the report state, returns the camera, hides the dashboard,
    /// brings in the over panel and fills it with every entry collected since the last clearTable.
    /// </summary>
    public void goToReport()
    {
        plane.transform.Find("floor1").GetComponent<ClickModel>().isInOver = true;
        camera.GetComponent<CameraEventCustom>().moveToPlane1Over();//摄像机回归
        GetComponent<ConfirmCanvasEvent>().pannelsOut();
        overPannel.GetComponent<OverPannelScripts>().OverPannelIn();//面板进入
        overPannel.GetComponent<OverPannelScripts>().InitTable(overPannelPojos);
    }
    /// <summary>
    /// 更新实时面板数据
    /// </summary>
    /// <param name="realTimeNum"></param>
    public void upgradeNumInfo(RealTimeNum realTimeNum)
    {
        // Each value is shown with its unit appended. Speed is shown as an absolute value, so
        // negative speeds appear as positive.
        battery.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.battery + "%";
        confidence.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.confidence;

        locationR.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.locationR + "°";
        locationX.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.locationX;
        locationY.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.locationY;
        height.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.height + "mm";
        speed.GetComponent<TextMeshProUGUI>().text = "" + Math.Abs(realTimeNum.speed) + "m/s";
        lantitudeX.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.lantitudeX + "°";
        lantitudeY.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.lantitudeY + "°";
        lantitudeZ.GetComponent<TextMeshProUGUI>().text = "" + realTimeNum.lantitudeZ + "°";

    }
    //本次各行中带该标签的格子,按行的顺序
    GameObject[] findInRows(string tag)
    {
        // Each row in prefabList order gets the first tagged object under it. IsChildOf also
        // matches the row itself, and First throws InvalidOperationException if a row has no
        // tagged object.
        GameObject[] cells = GameObject.FindGameObjectsWithTag(tag);
        return prefabList.Select(row => cells.First(cell => cell.transform.IsChildOf(row.transform))).ToArray();
    }
    //base64转为精灵
    Sprite base64ToSprite(string base64)
    {
        // Invalid base64 throws FormatException. LoadImage resizes the texture to the decoded
        // image, so 928x697 is only the starting size; the sprite covers the whole texture with a
        // centred pivot.
        byte[] bytes = Convert.FromBase64String(base64);
        Texture2D texture = new Texture2D(928, 697);
        texture.LoadImage(bytes);
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
    /// <summary>
    /// 设置实时信息
    /// </summary>
    /// <param name="msg"></param>
    public void setRealTimeMsg(string msg)
    {
        // The text is cleared first so DOText types the message in from empty over 0.5 s. Normal
        // messages are white, setErrorMsg uses red and transition_point keeps the current colour.
        realTimeMsg.GetComponent<TextMeshProUGUI>().text = "";
        realTimeMsg.GetComponent<TextMeshProUGUI>().DOText(msg, 0.5f);
        realTimeMsg.GetComponent<TextMeshProUGUI>().color = Color.white;
    }
    /// <summary>
    /// 设置错误信息
    /// </summary>
    /// <param name="msg"></param>
    public void setErrorMsg(string msg)
    {
        realTimeMsg.GetComponent<TextMeshProUGUI>().text = "";
        realTimeMsg.GetComponent<TextMeshProUGUI>().DOText(msg, 0.5f);
        realTimeMsg.GetComponent<TextMeshProUGUI>().color = Color.red;
    }
    /// <summary>
    /// 实时消息转变
    /// </summary>
    /// <param name="msg"></param>
    public void transition_point(String msg)
    {
        realTimeMsg.GetComponent<TextMeshProUGUI>().text = "";
        realTimeMsg.GetComponent<TextMeshProUGUI>().DOText(msg, 0.5f);
    }
    /// <summary>
    /// 清除数值表格
    /// </summary>
    public void clearTable()
    {
        // Empties the collected results, restores the blank photo and message, destroys the table
        // rows, puts a dash in each telemetry field and resets the buttons.
        overPannelPojos.Clear();
        realTimePhoto.GetComponent<Image>().sprite = baseImg;//实时图片恢复
        realTimeMsg.GetComponent<TextMeshProUGUI>().text = "实时信息:";

        for (int i = 0; i < prefabList.Count; i++)
        {

            planeToModel.Clear();

            GameObject.Destroy(prefabList[i]);
        }
        // prefabList is replaced with a new list, so the next addTableItem starts from no rows.
        prefabList = new List<GameObject>();

        battery.GetComponent<TextMeshProUGUI>().text = "—";
        confidence.GetComponent<TextMeshProUGUI>().text = "—";
        locationR.GetComponent<TextMeshProUGUI>().text = "—";
        locationX.GetComponent<TextMeshProUGUI>().text = "—";
        locationY.GetComponent<TextMeshProUGUI>().text = "—";
        height.GetComponent<TextMeshProUGUI>().text = "—";
        speed.GetComponent<TextMeshProUGUI>().text = "—";
        lantitudeX.GetComponent<TextMeshProUGUI>().text = "—";
        lantitudeY.GetComponent<TextMeshProUGUI>().text = "—";
        lantitudeZ.GetComponent<TextMeshProUGUI>().text = "—";
        buttonPannel.GetComponent<ButtonPannelEvent>().setButtonOriginal();

    }
    public void clearTableToStop()
    {
        // Resets progress to zero, which puts the scrollbar back at the top. The rows, area names,
        // reasons and collected results are kept.
        pointnum = 0;
        scrollbar.value = 1 - ((float)pointnum / allPointNum);

        realTimePhoto.GetComponent<Image>().sprite = baseImg;//实时图片恢复
        for (int i = 0; i < prefabList.Count; i++)
        {
            statusList[i].GetComponent<TextMeshProUGUI>().text = "等待检测";
            // The waiting colour is parsed from its hex code, and each row is set back to the
            // waiting text, colour and icon.
            ColorUtility.TryParseHtmlString("#0E92EC", out Color color);
            statusList[i].GetComponent<TextMeshProUGUI>().color = color;
            inspectList[i].GetComponent<Image>().sprite = waitSprite;
        }
    }
}
