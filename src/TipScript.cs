/*
 * showText sets the tip text at once, with no tween.
 */
using TMPro;
using UnityEngine;

public class TipScript : MonoBehaviour
{
    public void showText(string text)
    {
        GetComponent<TextMeshProUGUI>().text = text;
    }
}
