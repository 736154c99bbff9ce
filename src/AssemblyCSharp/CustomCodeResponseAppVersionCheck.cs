using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

namespace AssemblyCSharp
{
	/// <summary>
	/// The reply to the server's version check: isNewVersion tells that a newer app is out.
	/// </summary>
	public class CustomCodeResponseAppVersionCheck : App42Response
	{
		public override void OnSuccess(object response)
		{
			result = response.ToString();
			JSONObject j = new JSONObject(result);
			Constant.Instance.isNewVersion = j.GetField("isNewVersion") && j.GetField("isNewVersion").str == "1";
			appErrorCode = Constant.STATUS_SUCCESS;
		}
	}
}
