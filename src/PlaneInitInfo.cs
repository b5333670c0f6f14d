using System;

[Serializable]
public class PlaneInitInfo
{
    public int carAreaID;//小车区域号
    /// <summary>
    /// Must match a part's name under the plane model.
    /// </summary>
    public string modelAreaID;//模型区域
    public string areaName;//区域名称
}
