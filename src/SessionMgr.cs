using UnityEngine;

/// <summary>
/// Session Manager 
/// Siena C# Json 구현    http://sourceforge.net/projects/siena/files/
/// 
/// 사용 방법
/// 
/// 추가 : SessionMgr.Instance.AddSession("test", "test_value");
/// 조회 : SessionMgr.Instance.GetSessionStr("test");
/// 삭제 : SessionMgr.Instance.RemoveSession("test");
/// </summary>
public class SessionMgr :JSONObject
{
	static SessionMgr instance;
	
	// 생성자 
	SessionMgr(){}

	/// <summary>
	/// Created on first access. The private constructor keeps this the only instance.
	/// </summary>
	public static SessionMgr Instance{
		get{
			if (instance == null) {
				instance = new SessionMgr();
			}
			return instance;
		}
	}

	// 추가 
	public void AddSession(string name, string val){
		// Any existing field is removed first, so each name holds only its latest value.
		if (GetField (name) != null) {

			RemoveField(name);
			AddField(name, val);
		} else {
			AddField(name, val);
		}
	}

	// 조회
	public string GetSessionStr(string name){
		return GetField (name) != null ? GetField (name).str : null;
	}

	// 삭제 
	public void RemoveSession(string name){
		RemoveField (name);
	}
}
