using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Colours the plane's model part of an area, found by its modelAreaID under the plane.
/// </summary>
public class PlaneSurfaceEvent : MonoBehaviour
{
    private IDictionary<int, string> planeToModel;//区域号对应模型区域

    public void setPlaneToModel(IDictionary<int, string> planeToModel)
    {
        this.planeToModel = planeToModel;
    }

    public void setAreaColorByPlaneAreaID(int planeAreaID, Color color, int state)//state:1前往,0已检测
    {
        transform.Find(planeToModel[planeAreaID]).GetComponent<Renderer>().material.color = color;
    }
}
