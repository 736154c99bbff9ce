/*
 * Records the fifth App42 timer's end time in HeartTimerMgr.Instance.timeCheck5, with
 * DateTime.MaxValue standing for an empty slot, and grants a heart via HeartTimerAdd when a reply
 * after the first shows the timer has stopped.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.timer;

namespace AssemblyCSharp
{
    public class TimerResponseTimer5 : App42CallBack
    {
        string result = string.Empty;
        public void OnSuccess(object obj)
        {
            if (obj is Timer)
            {
                Timer timer = (Timer)obj;
                // The first reply into an empty slot only saves the end time.
                if (HeartTimerMgr.Instance.timeCheck5.Equals(DateTime.MaxValue))
                {
                    HeartTimerMgr.Instance.timeCheck5 = timer.GetEndTime();
                }
                else
                {
                    if (timer.GetIsTimerActive() == false)
                    {
                        // HeartTimerAdd is called before timeCheck5 is reset, so it still sees the
                        // old end time.
                        HeartTimerMgr.Instance.HeartTimerAdd();
                        HeartTimerMgr.Instance.timeCheck5 = DateTime.MaxValue;
                    }
                    else
                    {
                        // An active timer keeps the slot filled with its current end time.
                        HeartTimerMgr.Instance.timeCheck5 = timer.GetEndTime();
                    }
                }
                result = timer.ToString();
                Debug.Log(result);
            }
        }

        public void OnException(Exception e)
        {

            result = e.ToString();
            Debug.Log("EXCEPTION  :  " + e);
        }

        public string getResult()
        {
            return result;
        }
    }
}
