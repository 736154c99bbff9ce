/*
 * Logs the fields of a Timer returned by an App42 timer call and keeps its text form for
 * getResult; nothing outside this class is changed.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.timer;

namespace AssemblyCSharp
{
    public class TimerResponse : App42CallBack
    {
        /// <summary>
        /// Holds the Timer's text on success or the exception's text on failure; it stays empty if
        /// OnSuccess receives a non-Timer object.
        /// </summary>
        string result = string.Empty;

        public void OnSuccess(object obj)
        {
            try
            {

                if (obj is Timer)
                {
                    Timer timer = (Timer)obj;
                    Debug.Log("Timer Name is: " + timer.GetName());
                    Debug.Log("Time is: " + timer.GetTimeInSeconds());
                    Debug.Log("isTimerActive: " + timer.isTimerActive);
                    Debug.Log("timeInSeconds: " + timer.timeInSeconds);
                    result = timer.ToString();

                    // Subtracting two DateTimes gives a TimeSpan, so this logs the timer's length:
                    // a 10:00 start and a 10:05 end log 00:05:00.
                    Debug.Log("TIME: " + (timer.GetEndTime() - timer.GetStartTime()).ToString());

                    Debug.Log(timer.GetCurrentTime());
                    Debug.Log(DateTime.Now);

                    Debug.Log("End Time : " + timer.GetEndTime());

                    Debug.Log("Max Time : " + DateTime.MaxValue);
                }
            }

            catch (App42Exception ex)
            {
                result = ex.ToString();
                Debug.Log("App42Exception : " + ex);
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
