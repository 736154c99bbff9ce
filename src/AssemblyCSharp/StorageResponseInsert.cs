using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

namespace AssemblyCSharp
{
	/// <summary>
	/// The reply to storing the user document (insert or update).
	/// </summary>
	public class StorageResponseInsert : App42Response
	{
		public override void OnSuccess(object response)
		{
			result = response.ToString();
			appErrorCode = Constant.STATUS_SUCCESS;
		}
	}
}
