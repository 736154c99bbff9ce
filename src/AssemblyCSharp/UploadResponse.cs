/*
 * Receives the result of an App42 upload call and keeps the file URL plus a status code that
 * starts at STATUS_WATEING and becomes STATUS_SUCCESS or the server's app error code.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.upload;

namespace AssemblyCSharp
{
    public class UploadResponse : App42CallBack
    {
        int httpErrorCode;
        string url = string.Empty;
        String result = string.Empty;
        int appErrorCode = Constant.STATUS_WATEING;

        public void OnSuccess(System.Object obj)
        {
            Upload upload = (Upload)obj;
            IList<Upload.File> fileList = upload.GetFileList();
            // Each pass overwrites url, so it ends as the last file's URL; an empty list leaves it
            // empty, though the status still becomes success.
            for (int j = 0; j < fileList.Count; j++)
            {
                url = fileList[j].GetUrl();
            }
            appErrorCode = Constant.STATUS_SUCCESS;
        }

        public void OnException(System.Exception e)
        {
            result = e.ToString();
            // The cast assumes the SDK passes an App42Exception; any other exception type makes it
            // throw InvalidCastException.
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

        public string getUrl()
        {
            return url;
        }
    }
}
