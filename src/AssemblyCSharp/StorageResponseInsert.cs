using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

namespace AssemblyCSharp
{
	/// <summary>
	/// The reply to storing the user document (insert or update).
	/// </summary>
	public class StorageResponseInsert : App42CallBack
	{
		int httpErrorCode;
		string result = string.Empty;
		int appErrorCode = Constant.STATUS_WATEING;

		public void OnSuccess(object response)
		{
			result = response.ToString();
			appErrorCode = Constant.STATUS_SUCCESS;
		}

		public void OnException(Exception e)
		{
			result = e.ToString();
			App42Exception ex = (App42Exception)e;
			httpErrorCode = ex.GetHttpErrorCode();
			appErrorCode = ex.GetAppErrorCode();
		}

		public string getResult() { return result; }

		public int getHttpErrorCode() { return httpErrorCode; }

		public int getAttErrorCode() { return appErrorCode; }
	}
}
