using System;

[Serializable]
public class RealTimeImageInfo
{
    public string planeAreaID;//区域号
    public int status;//0前往,1检查
    public int imageStatus;//0良好,1缺陷
    /// <summary>
    /// Must decode as base64 image data, or upgradeStatus throws FormatException.
    /// </summary>
    public string image;//base64图片
    public string areaName;//区域名称
}
