using UnityEngine;
using System;
using IgaworksUnityAOS;

public class IGAWBootstrap : MonoBehaviour {

#if UNITY_ANDROID
	public static void Setup(){
		GameObject obj = GameObject.Find("IGAWPlugin");

		if (obj == null){
			GameObject IgaworksPlugin = new GameObject("IGAWPlugin");
			IgaworksPlugin.AddComponent<IGAWBootstrap>();
			UnityEngine.Object.DontDestroyOnLoad(IgaworksPlugin);
		}
	}

	void Awake(){
		IgaworksUnityPluginAOS.InitPlugin();
	}
	
	
	
	void Start () {
		IgaworksUnityPluginAOS.Common.startSession ();
		UnityEngine.Object.DontDestroyOnLoad (this);
	}
	
	void OnApplicationPause(bool pauseStatus){
		if (pauseStatus == true)
			IgaworksUnityPluginAOS.Common.endSession ();
		else
			IgaworksUnityPluginAOS.Common.startSession ();
	}
	
	void OnApplicationQuit(){
		IgaworksUnityPluginAOS.Common.endSession ();
	}
	#endif
}
