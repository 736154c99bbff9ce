/*
 * Handles the App42 user-creation reply: it logs the user's name, email, whether a session id
 * arrived and any profile fields, stores the session id in Constant.Instance, and sets a status
 * code that callers read through getAttErrorCode.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace AssemblyCSharp
{
    public class UserResponseCreate : App42CallBack
    {
        int httpErrorCode;
        String result = string.Empty;
        /// <summary>
        /// Starts at STATUS_WATEING and becomes STATUS_SUCCESS or the server's app error code once
        /// a callback runs.
        /// </summary>
        int appErrorCode = Constant.STATUS_WATEING;

        public void OnSuccess(System.Object response)
        {
            try
            {
                if (response is User)
                {
                    User user = (User)response;
                    result = user.ToString();
                    Debug.Log("UserName : " + user.GetUserName());
                    Debug.Log("EmailId : " + user.GetEmail());
                    // Only whether a session id is present is logged, as true or false, not the id
                    // itself.
                    Debug.Log("SessionId received : " + !string.IsNullOrEmpty(user.GetSessionId()));
                    User.Profile profile = user.GetProfile();
                    // A null profile skips these logs.
                    if (profile != null)
                    {
                        Debug.Log("FIRST NAME" + profile.GetFirstName());
                        Debug.Log("SEX" + profile.GetSex());
                        Debug.Log("LAST NAME" + profile.GetLastName());

                    }
                    Constant.Instance.sessionId = user.GetSessionId();
                }
                else
                {
                    // The list branch only logs the first user and sets no session id; an empty
                    // list throws past the App42Exception handler.
                    IList<User> users = (IList<User>)response;
                    result = users[0].ToString();
                    Debug.Log("UserName : " + users[0].GetUserName());
                    Debug.Log("EmailId : " + users[0].GetEmail());
                }
                appErrorCode = Constant.STATUS_SUCCESS;
            }

            catch (App42Exception ex)
            {

                result = ex.ToString();
                httpErrorCode = ex.GetHttpErrorCode();
                appErrorCode = ex.GetAppErrorCode();
                Debug.Log("App42Exception : " + ex);
            }
        }

        public void OnException(System.Exception e)
        {
            result = e.ToString();
            // As in OnSuccess's handler, the error codes come from the App42Exception; any other
            // exception type makes this cast throw.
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
