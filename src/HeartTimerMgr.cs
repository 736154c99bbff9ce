using System;
using UnityEngine;

/// <summary>
/// The five cloud timers that each give back one life (heart) when they run out;
/// DateTime.MaxValue marks an empty slot.
/// </summary>
public class HeartTimerMgr
{
    public static readonly HeartTimerMgr Instance = new HeartTimerMgr();

    public DateTime timeCheck1 = DateTime.MaxValue;
    public DateTime timeCheck2 = DateTime.MaxValue;
    public DateTime timeCheck3 = DateTime.MaxValue;
    public DateTime timeCheck4 = DateTime.MaxValue;
    public DateTime timeCheck5 = DateTime.MaxValue;

    public int heart;

    public void HeartTimerAdd()
    {
        heart++;
    }
}
