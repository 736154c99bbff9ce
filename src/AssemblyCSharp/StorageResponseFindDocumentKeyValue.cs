using System;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace AssemblyCSharp
{
	/// <summary>
	/// The reply to the user document lookup: the found document is handed to Constant; no
	/// document is error 2601.
	/// </summary>
	public class StorageResponseFindDocumentKeyValue : App42Response
	{
		public override void OnSuccess(object response)
		{
			Storage storage = (Storage)response;
			IList<Storage.JSONDocument> docs = storage.GetJsonDocList();
			result = storage.ToString();
			if (docs.Count > 0)
				Constant.Instance.SetUserStr(docs[0].GetJsonDoc());
			appErrorCode = Constant.STATUS_SUCCESS;
		}
	}
}
