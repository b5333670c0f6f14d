using System;
using UnityEngine;

[Serializable]
public class OverPannelPojo
{
    public int planeAreaID;//区域号
    public Sprite image;//检测图片
    public string modelAreaID;//模型区域
    /// <summary>
    /// Other values leave the report's status cell as in the template.
    /// </summary>
    public int imagestatus;//0良好,1缺陷
    public string name;//区域名称
}
