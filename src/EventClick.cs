/*
 * Logs this object's name to the console when it receives a pointer click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventClick : MonoBehaviour,IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        print("点击了：：" + this.name);
    }
}
