/*
 * Handles the App42 reply to a gift call: success casts the response to a Gift, keeps its string
 * form and logs its fields. Failure keeps and logs the exception text. No status or error code is
 * kept, so getResult is the only output and stays empty until a callback runs.
 */
using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.gift;

namespace AssemblyCSharp
{
	public class GiftResponse : App42CallBack
	{
		public GiftResponse ()
		{
		}
		string result = string.Empty;
		
		public void OnSuccess (object response)
		{
			Gift gift=(Gift)response ;
			result = gift.ToString();
			Debug.Log("Gift Name is : "+gift.GetName());
			Debug.Log("CreatedOn is : "+gift.GetCreatedOn());
			Debug.Log("Tag is : "+gift.GetTag());
			Debug.Log("Icon url is : "+gift.GetIcon());
			Debug.Log("Description is : "+gift.GetDescription());
			Debug.Log("Display name is : "+gift.GetDisplayName());
			 
		}
		
		public void OnException (Exception e)
		{
			result = e.ToString (); 
			Debug.Log ("Exception : " + e); 
		}
		
		public string getResult ()
		{
			return result; 
		}
		
	}
}
