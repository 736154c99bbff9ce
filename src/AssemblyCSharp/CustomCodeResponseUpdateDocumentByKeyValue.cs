/*
 * Handles the App42 reply to a custom-code document update: on success it parses the JSON reply
 * and, when its status field is 1, stores the whole JSON through Constant.Instance.SetUserStr. On
 * failure it keeps the exception text and the HTTP and app error codes. Callers poll
 * getAttErrorCode, which stays at the waiting status until either callback runs.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
namespace AssemblyCSharp
{
	public class CustomCodeResponseUpdateDocumentByKeyValue : App42CallBack
	{
		public CustomCodeResponseUpdateDocumentByKeyValue ():base()
		{
		}
		int httpErrorCode;
		string result = string.Empty;
		int appErrorCode = Constant.STATUS_WATEING; 
		
		
		public void OnSuccess(object response)
		{
			JSONObject j = new JSONObject (response.ToString ()); 
			
			int status = int.Parse (j.GetField ("status").str);
			if(status == 1)
			{
				Constant.Instance.SetUserStr (j.ToString ());
			}
			
			if(Debug.isDebugBuild)
				Debug.Log (j.ToString ());
			
			// This is set whatever the status value, so a status other than 1 ends the wait
			// without storing anything.
			appErrorCode = Constant.STATUS_SUCCESS;
			
			
			
		}
		
		public void OnException(Exception e)
		{
			Debug.Log (e.ToString ());
			result = e.ToString(); 
			App42Exception ex = (App42Exception)e; 
			httpErrorCode = ex.GetHttpErrorCode();
			appErrorCode = ex.GetAppErrorCode();
		}

		public string getResult (){
	
	
			return result; 
		}
		public int getHttpErrorCode (){
	
	
			return httpErrorCode;
	
	
		}
		
		public int getAttErrorCode (){
			return appErrorCode; 
		}

	}
}
