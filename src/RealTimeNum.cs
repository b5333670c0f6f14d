/*
 * One telemetry report, every value a float, as passed to upgradeNumInfo.
 */
using System;

[Serializable]
public class RealTimeNum
{
    public float battery;//电量
    public float confidence;//置信度
    public float locationR;
    public float locationX;
    public float locationY;
    public float height;
    public float speed;
    public float lantitudeX;
    public float lantitudeY;
    public float lantitudeZ;
}
