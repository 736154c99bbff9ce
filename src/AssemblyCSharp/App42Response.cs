using System;
using com.shephertz.app42.paas.sdk.csharp;

namespace AssemblyCSharp
{
	/// <summary>
	/// What the polled App42 replies share: the error code starts at STATUS_WATEING, becomes
	/// STATUS_SUCCESS in OnSuccess or the App42 error code on an exception.
	/// </summary>
	public abstract class App42Response : App42CallBack
	{
		protected int httpErrorCode;
		protected string result = string.Empty;
		protected int appErrorCode = Constant.STATUS_WATEING;

		public abstract void OnSuccess(object response);

		public void OnException(Exception e)
		{
			result = e.ToString();
			App42Exception ex = (App42Exception)e;
			httpErrorCode = ex.GetHttpErrorCode();
			appErrorCode = ex.GetAppErrorCode();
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
