/*
 * Posts queued forms to _Url one at a time. Awake starts Post, which sends the head of _DataList
 * and waits up to _TimeOut real seconds. On success it hands the reply text by SendMessage to the
 * method named in _OnFinished. The entry is removed whether the request succeeded, failed or timed
 * out, and Post starts itself again a frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkMgr : MonoBehaviour
{
	private float _EndTime;
	/// <summary>
	/// Measured against Time.realtimeSinceStartup, so slowing or pausing Time.timeScale does not
	/// stretch this limit.
	/// </summary>
	private float _TimeOut = 10f;

	public string _Url = "http://203.0.113.10:8199/VerifyServer/Google201406.aspx";
	
	private class Data
	{
		public WWWForm _Form;
		public string _Function;
		public string _OnFinished;

		public Data(WWWForm _Form, string _Function, string _OnFinished)
		{
			this._Form = _Form;
			this._Function = _Function;
			this._OnFinished = _OnFinished;
		}
	}

	private List<Data> _DataList = new List<Data>();

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		StartCoroutine("Post");
	}
	
	void AddDatatList(Data _Data)
	{
		for(int i = 0; i < _DataList.Count; i++)
		{
			if(_Data._Function != null)
			{
				if(_DataList[i]._Function == _Data._Function)
				{
					RemoveDataList(_DataList[i]);
				}
			}
		}

		_DataList.Add(_Data);
	}
	
	void RemoveDataList(Data _Data)
	{
		_DataList.Remove(_Data);
	}

	IEnumerator Post()
	{
		if(_DataList.Count > 0)
		{
			Data _Data = _DataList[0];
			
			WWW www = new WWW(_Url, _Data._Form);

			_EndTime = Time.realtimeSinceStartup + _TimeOut;

			do
			{
				if (Time.realtimeSinceStartup < _EndTime)
				{
					yield return 0;
				}
				else
				{
					break;
				}
			}
			while (www.isDone == false);

			// Still unfinished here means the deadline passed, so the request is dropped without
			// any reply being sent.
			if (www.isDone == false)
			{
				RemoveDataList(_Data);
			}
			else
			{
				if (www.error == null)
				{
					if(_Data._OnFinished != null)
					{
						gameObject.SendMessage(_Data._OnFinished, www.text);
					}

					RemoveDataList(_Data);
				}
				else
				{
					RemoveDataList(_Data);
				}
			}

			www.Dispose();
		}

		yield return null;
		
		StartCoroutine("Post");
	}
}
