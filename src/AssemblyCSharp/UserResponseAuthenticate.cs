/*
 * Handles the App42 sign-in reply: it records the user's text, stores the session id and
 * account-lock flag in the shared Constant.Instance, and exposes a status code that stays
 * STATUS_WATEING until a callback runs.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace AssemblyCSharp
{
    public class UserResponseAuthenticate : App42CallBack
    {
        int httpErrorCode;
        String result = string.Empty;
        int appErrorCode = Constant.STATUS_WATEING;

        public void OnSuccess(System.Object response)
        {
            try
            {
                // Only a single User carries a session; the list branch keeps just the first
                // user's text and leaves Constant.Instance untouched.
                if (response is User)
                {
                    User user = (User)response;
                    result = user.ToString();
                    Constant.Instance.sessionId = user.GetSessionId();
                    Constant.Instance.IsAccountLocked = user.IsAccountLocked();
                }
                else
                {
                    // Only App42Exception is caught below, so a non-list object or an empty list
                    // makes the exception leave this method.
                    IList<User> users = (IList<User>)response;
                    result = users[0].ToString();
                }

                appErrorCode = Constant.STATUS_SUCCESS;
            }

            catch (App42Exception ex)
            {
                result = ex.ToString();
                httpErrorCode = ex.GetHttpErrorCode();
                appErrorCode = ex.GetAppErrorCode();
            }
        }

        public void OnException(System.Exception e)
        {
            result = e.ToString();
            // This assumes an App42Exception; any other type makes the cast throw.
            App42Exception exception = (App42Exception)e;
            httpErrorCode = exception.GetHttpErrorCode();
            appErrorCode = exception.GetAppErrorCode();
        }

        public string getResult()
        {
            return result;
        }

        public int getHttpErrorCode()
        {
            return httpErrorCode;
        }

        public int getAttErrorCode()
        {
            return appErrorCode;
        }
    }

}
