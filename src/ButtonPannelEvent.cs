/*
 * Holds the report button; Start switches it off, and it stays off until
 * SetReportButtonEnable(true) is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPannelEvent : MonoBehaviour
{
    public Button reportButton;//报告按钮

    void Start()
    {
        setButtonOriginal();
    }

    public void SetReportButtonEnable(bool enable)
    {
        reportButton.interactable = enable;
    }

    public void setButtonOriginal()
    {
        reportButton.interactable = false;
    }
}
