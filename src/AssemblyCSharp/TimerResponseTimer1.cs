/*
 * Tracks the end time of the first App42 timer in HeartTimerMgr.Instance.timeCheck1, where
 * DateTime.MaxValue means no end time is held, and calls HeartTimerAdd once the server reports the
 * timer inactive.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.timer;

namespace AssemblyCSharp
{
    public class TimerResponseTimer1 : App42CallBack
    {
        string result = string.Empty;
        public void OnSuccess(object obj)
        {
            if (obj is Timer)
            {
                Timer timer = (Timer)obj;
                // The first response after a reset only records the end time, so inactivity is
                // checked only from the second response on.
                if (HeartTimerMgr.Instance.timeCheck1.Equals(DateTime.MaxValue))
                {
                    HeartTimerMgr.Instance.timeCheck1 = timer.GetEndTime();
                }
                else
                {
                    if (timer.isTimerActive == false)
                    {
                        // The reset comes before HeartTimerAdd, so that call already sees
                        // timeCheck1 as MaxValue.
                        HeartTimerMgr.Instance.timeCheck1 = DateTime.MaxValue;
                        HeartTimerMgr.Instance.HeartTimerAdd();
                    }
                    else
                    {
                        HeartTimerMgr.Instance.timeCheck1 = timer.GetEndTime();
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
