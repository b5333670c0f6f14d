/*
 * Tweens the camera over 0.5 s to plane1OverPosition, from wherever it is.
 */
using DG.Tweening;
using UnityEngine;

public class CameraEventCustom : MonoBehaviour
{
    public Vector3 plane1OverPosition;//飞机全景位置

    public void moveToPlane1Over()
    {
        transform.DOMove(plane1OverPosition, 0.5f);
    }
}
