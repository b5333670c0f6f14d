/*
 * Only carries isInOver, which goToReport is expected to set.
 */
using UnityEngine;

public class ClickModel : MonoBehaviour
{
    public bool isInOver = false;//是否在报告页面
}
