/*
 * Handles the App42 reply to a social login call: success keeps the response's string form and, if
 * it is a Social object, logs its user name. Failure keeps the exception text and the App42 HTTP
 * and app error codes. Until either callback runs, getAttErrorCode reports the waiting status.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.social;
namespace AssemblyCSharp
{
	public class FacebookResponse : App42CallBack
	{
		public FacebookResponse () : base ()
		{

		}
		int httpErrorCode;
		string result = string.Empty;
		int appErrorCode = Constant.STATUS_WATEING; 
		
		
		public void OnSuccess(object obj) {
			result = obj.ToString();
			if (obj is com.shephertz.app42.paas.sdk.csharp.social.Social) {
				com.shephertz.app42.paas.sdk.csharp.social.Social social = (com.shephertz.app42.paas.sdk.csharp.social.Social) obj;
				App42Log.Console("userName is" + social.GetUserName());
			}    
			Debug.Log (result);
			// This is set after result is filled, so a caller that sees success can already read
			// getResult.
			appErrorCode = Constant.STATUS_SUCCESS; 
			}
		
		public void OnException(Exception e) { 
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
