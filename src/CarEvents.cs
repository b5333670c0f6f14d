/*
 * Watches the car's position each frame, stops it at each inspection waypoint in turn, and then
 * detects its return to a fixed start point. Update switches between two modes using isDetect.
 * While detecting, it scans Vector3s from index start for a point within 0.1 in x and y, sets the
 * Follower speed to zero and posts a tip through TipScript. Once start passes the last waypoint it
 * enters return mode. There, reaching startPoint halts the car, resets start to 0 and switches
 * back to detection.
 */
using PathCreation;
using System;
using System.Drawing;
using System.Net.Http;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static PathCreation.PathCreator;
using Color = UnityEngine.Color;

public class CarEvents : MonoBehaviour
{
    public bool isDetect = true; //true表示小车正在逐点检测,false表示小车返回起点
    public string url = "";
    public Vector3[] Vector3s;

    private string img_url = "http://192.168.3.117:8080/PlaneImage/";
    public GameObject PlaneTypeText;  //飞机类型文本
    public GameObject PlaneTypeDropDown; //飞机类型选项
    public GameObject SizeText;    //大小文本
    public GameObject SizeDropDown;//大小选项
    public GameObject ConfirmButton;//确认按钮
    public GameObject CancelButton;//取消按钮
    public GameObject TipText;//提示文本
    public GameObject image;  //图片
    private Vector3 startPoint = new Vector3(20.11f, -18.98f, -2.85f);//检测起始点
    public bool flag = false;//是否跳转到提示框被遮挡的页面
    public GameObject Content;
    /// <summary>
    /// Index of the next waypoint to look for. Earlier points are not checked again, so each
    /// waypoint is announced once per pass.
    /// </summary>
    public int start = 0; //开始检测的点位置
    public bool timeflag = false;
    


    void Start()
    {
        PlaneTypeText = GameObject.Find("Canvas/Information_Panel/TypeText");
        PlaneTypeDropDown = GameObject.Find("Canvas/Information_Panel/PlaneDrop");
        SizeText = GameObject.Find("Canvas/Information_Panel/SizeText");
        SizeDropDown = GameObject.Find("Canvas/Information_Panel/SizeDrop");
        ConfirmButton = GameObject.Find("Canvas/Information_Panel/Confirm");
        CancelButton = GameObject.Find("Canvas/Information_Panel/Cancel");
        TipText = GameObject.Find("Canvas/Information_Panel/TipText");
        image = GameObject.Find("Canvas/Information_Panel/Image");
        
    }


    // Update is called once per frame
    void Update()
    {
       

        if (isDetect == true)
        {
            for (int i = start; i < Vector3s.Length; i++)
            {
                // The loop keeps going after a match. If several later waypoints are within
                // tolerance in the same frame, each one is announced and start ends up just after
                // the last of them.
                if (VectorEqual(Vector3s[i], transform.localPosition, 0.1))
                {
                    GetComponent<Follower>().speed = 0;//小车暂停移动

                    Content.GetComponent<TipScript>().showText("到达第" + (i + 1) + "号检测点,等待图片上传...");
                    start = i + 1;
                }
            }
            // With an empty Vector3s, start is 0 and equals Length at once, so the car goes
            // straight to return mode.
            if (start == Vector3s.Length)
            {
                isDetect = false;
                return;
            }
         
        }
        else
        {
            // Only the local x and y of startPoint are compared; its z value plays no part.
            if (VectorEqual(startPoint, transform.localPosition, 0.1))
            {

                isDetect = true;
                start = 0;
                GetComponent<Follower>().speed = 0;
                Content.GetComponent<TipScript>().showText("巡检结束");

                
            }
        }
        
    }

    //判断向量的两个相近
    bool VectorEqual(Vector3 vector1, Vector3 vector2, double tolerance)
    {
        // Only x and y are compared and z is ignored. Each axis must differ by strictly less than
        // tolerance: with 0.1, (1.00, 2.00) and (1.05, 2.09) match, but (1.00, 2.15) does not.
        double x1 = System.Convert.ToDouble(vector1.x);
        double y1 = System.Convert.ToDouble(vector1.y);
        double x2 = System.Convert.ToDouble(vector2.x);
        double y2 = System.Convert.ToDouble(vector2.y);

        if (Math.Abs(x1 - x2) < tolerance && Math.Abs(y1 - y2) < tolerance)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void setSpeed(int speed)
    {
        GetComponent<Follower>().speed = speed;
    }
}
