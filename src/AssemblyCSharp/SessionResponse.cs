/*
 * Holds four App42 session callbacks that turn an asynchronous service reply into state a caller
 * can read later through the getters. Each one starts in the waiting status. A Session reply moves
 * it to success, and an exception copies the service's HTTP and app error codes. Two of them copy
 * returned attributes into SessionMgr, and one stores the new session id on Constant.Instance, so
 * code reading those shared objects sees the data only after the callback has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.session;

using com.shephertz.app42.paas.sdk.csharp.user;

namespace AssemblyCSharp
{
    /// <summary>
    /// Copies every attribute the service returns into SessionMgr under the attribute's own name
    /// and value.
    /// </summary>
    public class SessionResponseGetAllAttributes : App42CallBack
	{
		private int httpErrorCode;
		private string result = string.Empty;
		/// <summary>
		/// Stays at the waiting value until OnSuccess or OnException runs, so a caller can tell
		/// whether the reply has arrived yet.
		/// </summary>
		private int appErrorCode = Constant.STATUS_WATEING;


		public SessionResponseGetAllAttributes()
		{
			
		}

		public void OnSuccess(object response)
		{
				
			// Any reply that is not a Session changes nothing, so the status stays at waiting.
			if(response is Session)
			{
				Session session = (Session)response;
	            result = session.ToString ();
				Debug.Log("UserName is : "+session.GetUserName());
				Debug.Log("SesionId received : " + !string.IsNullOrEmpty(session.GetSessionId()));
	            Debug.Log("TotalRecords is : " + session.GetTotalRecords());
				Debug.Log("InvalidateOn is : " + session.GetInvalidatedOn());
				Debug.Log("Response is : " + session.GetStrResponse());
	            Debug.Log("AttributeList is : " + session.GetAttributeList());
	            // A null attribute list skips the copy but still ends in success, so a session
	            // with no attributes leaves SessionMgr untouched.
	            if (session.GetAttributeList() != null)
	            {
	                IList<Session.Attribute> attList = session.GetAttributeList();
	                for (int i = 0; i < attList.Count; i++)
	                {
	                    Debug.Log("Name is : " + attList[i].GetName());
	                    Debug.Log("Type is : " + attList[i].GetType());
	                    Debug.Log("Value is : " + attList[i].GetValue());
					
						SessionMgr.Instance.AddSession(attList[i].GetName(), attList[i].GetValue());
	                }
	            }
				// Success is set only after every attribute has been added, so a success status
				// means SessionMgr already holds the values.
				appErrorCode = Constant.STATUS_SUCCESS;
				
			}
		}

        /// <summary>
        /// On failure, result holds the exception text, and both error codes come from the App42
        /// exception.
        /// </summary>
        public void OnException(Exception e)
		{

			this.result = e.ToString ();
			App42Exception ex = (App42Exception)e;
			httpErrorCode = ex.GetHttpErrorCode();
			appErrorCode = ex.GetAppErrorCode();

		}

		public string getResult()
		{
			return result;		
		}

		/// <summary>
		/// Stays 0 after a successful reply, because only OnException assigns it.
		/// </summary>
		public int getHttpErrorCode()
		{
			return httpErrorCode;
		}

		public int getAttErrorCode()
		{
			return appErrorCode;
		}
	}


    /// <summary>
    /// Saves the id of a newly created session on Constant.Instance for later session calls.
    /// </summary>
    public class SessionResponseGetSessionIsCreate : App42CallBack
	{
		
        private int httpErrorCode;
        private string result = string.Empty;
        private int appErrorCode = Constant.STATUS_WATEING;


		public SessionResponseGetSessionIsCreate()
		{

		}

		public void OnSuccess(object response)
		{
				
			if(response is Session)
			{
				Session session = (Session)response;
                // Later code that reads Constant.Instance.sessionId gets this value, which
                // overwrites any earlier id.
                Constant.Instance.sessionId = session.GetSessionId();
				// Logs only whether an id came back, not the id itself.
				Debug.Log ("Constant.Instance.sessionId set : " + !string.IsNullOrEmpty(Constant.Instance.sessionId));
				// Unlike the other callbacks, result stays empty on success here because the
				// session is never converted to text.
				appErrorCode = Constant.STATUS_SUCCESS;

				
			}
		}

        public void OnException(Exception e)
		{

			this.result = e.ToString ();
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


    /// <summary>
    /// Only records the reply and logs its fields; nothing is removed from SessionMgr here.
    /// </summary>
    public class SessionResponseRemoveAllAttributes : App42CallBack
	{
		private int httpErrorCode;
		private string result = string.Empty;
		private int appErrorCode = Constant.STATUS_WATEING;


		public SessionResponseRemoveAllAttributes()
		{
			
		}

		public void OnSuccess(object response)
		{
				
			if(response is Session)
			{
				Session session = (Session)response;
	            result = session.ToString ();
				Debug.Log("UserName is : "+session.GetUserName());
				Debug.Log("SesionId received : " + !string.IsNullOrEmpty(session.GetSessionId()));
	            Debug.Log("TotalRecords is : " + session.GetTotalRecords());
				Debug.Log("InvalidateOn is : " + session.GetInvalidatedOn());
				Debug.Log("Response is : " + session.GetStrResponse());
	            Debug.Log("AttributeList is : " + session.GetAttributeList());
	            if (session.GetAttributeList() != null)
	            {
	                IList<Session.Attribute> attList = session.GetAttributeList();
	                for (int i = 0; i < attList.Count; i++)
	                {
	                    Debug.Log("Name is : " + attList[i].GetName());
	                    Debug.Log("Type is : " + attList[i].GetType());
	                    Debug.Log("Value is : " + attList[i].GetValue());
					
	                }
	            }
				// Success depends only on the reply being a Session, whatever the attribute list
				// holds.
				appErrorCode = Constant.STATUS_SUCCESS;
				
			}
		}

        public void OnException(Exception e)
		{

			this.result = e.ToString ();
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



    /// <summary>
    /// Saves returned attribute values in SessionMgr under a name taken from Constant.Instance
    /// instead of from the reply.
    /// </summary>
    public class SessionResponseSetAttribute : App42CallBack
	{
		private int httpErrorCode;
		private string result = string.Empty;
		private int appErrorCode = Constant.STATUS_WATEING;


		public SessionResponseSetAttribute()
		{
			
		}

		public void OnSuccess(object response)
		{
				
			if(response is Session)
			{
				Session session = (Session)response;
	            result = session.ToString ();
				Debug.Log("UserName is : "+session.GetUserName());
				Debug.Log("SesionId received : " + !string.IsNullOrEmpty(session.GetSessionId()));
	            Debug.Log("TotalRecords is : " + session.GetTotalRecords());
				Debug.Log("InvalidateOn is : " + session.GetInvalidatedOn());
				Debug.Log("Response is : " + session.GetStrResponse());
	            Debug.Log("AttributeList is : " + session.GetAttributeList());
	            if (session.GetAttributeList() != null)
	            {
	                IList<Session.Attribute> attList = session.GetAttributeList();
	                for (int i = 0; i < attList.Count; i++)
	                {
	                    Debug.Log("Name is : " + attList[i].GetName());
	                    Debug.Log("Type is : " + attList[i].GetType());
	                    Debug.Log("Value is : " + attList[i].GetValue());
					
						// Uses Constant.Instance.attributeName, so it must be set before the
						// request. If the list holds two entries, AddSession is called twice with
						// that same name and each entry's value.
						SessionMgr.Instance.AddSession(Constant.Instance.attributeName, attList[i].GetValue());
	                }
	            }
				appErrorCode = Constant.STATUS_SUCCESS;
				
			}
		}

        public void OnException(Exception e)
		{

			this.result = e.ToString ();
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

		/// <summary>
		/// Returns the waiting value, the success value or the service's app error code, depending
		/// on which callback has run.
		/// </summary>
		public int getAttErrorCode()
		{
			return appErrorCode;
		}
	}
}
