/*
 * Sets up a two-player online match over Photon PUN. StartLoading shows the wait popup and runs
 * LoadScene, which swaps in the loading UI scene, adds the multiplay scene and only then calls
 * Connect. After that, PUN callbacks drive matchmaking: join a random room, or create a two-seat
 * room if none is free. OnJoinedRoom sets the static isDogFight flag, assigns plaerLoadingInx,
 * closes a full room and hands off to TagMgr.GameMgr.LoadingNet. CountDownStartNet later fires
 * StartNet after three seconds, and Disconnect clears isDogFight.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;

public class PhotonMgr : Photon.MonoBehaviour {
	/// <summary>
	/// Static, so every instance shares it; it is set true only in OnJoinedRoom and cleared only in
	/// Disconnect.
	/// </summary>
	public static bool isDogFight = false;
	public int plaerLoadingInx;

	/// <summary>
	/// Passed to ConnectUsingSettings as the game version.
	/// </summary>
	string Version = "1.0.3";

	public virtual void Start()
	{
		// Registers this instance so that StartLoading's TagMgr.PhotonMgr.LoadScene call reaches
		// it.
		TagMgr.PhotonMgr = this;

		// Keeps this object alive through LoadScene's single-mode scene load, which would
		// otherwise destroy it with the old scene.
		DontDestroyOnLoad(this);
		// don't automatically join the lobby
		PhotonNetwork.autoJoinLobby = false;

	}

	public void Connect()
    {
        // Does nothing when already connected, so a repeated call doesn't rewrite the nickname or
        // reset the score.
        if(!PhotonNetwork.connected) {
            if(Debug.isDebugBuild) {
                Debug.Log (
                    "Update() was called by Unity. Scene is loaded. Let's connect to the Photon Master Server. Calling: PhotonNetwork.ConnectUsingSettings();");
			}

					// Packs three user fields into NickName, separated by ';'. DebugUserInfo
					// splits on the same character and reads parts 0 and 1.
					PhotonNetwork.player.NickName = Constant.Instance.userName + ";" + Constant.Instance.userLan + ";" + Constant.Instance.userNick;
					ScoreExtensions.ScoreInit (PhotonNetwork.player);

            PhotonNetwork.ConnectUsingSettings(Version);
	    }
    }

	public void Disconnect()
	{
		if (PhotonNetwork.connected) {
			PhotonNetwork.Disconnect ();
		}

		// Cleared whether or not a connection existed.
		isDogFight = false;
	}

	// below, we implement some callbacks of PUN

    public virtual void OnConnectedToMaster()
    {
        if(Debug.isDebugBuild) {
            Debug.Log (
                "OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room. Calling: PhotonNetwork.JoinRandomRoom();");
		}

	

        // With autoJoinLobby off, this is the usual route into matchmaking. A failed join lands in
        // OnPhotonRandomJoinFailed.
        PhotonNetwork.JoinRandomRoom();

    }

    public virtual void OnJoinedLobby()
    {
		if(Debug.isDebugBuild) {
        Debug.Log(
            "OnJoinedLobby(). This client is connected and does get a room-list, which gets stored as PhotonNetwork.GetRoomList(). This script now calls: PhotonNetwork.JoinRandomRoom();");
		}

        PhotonNetwork.JoinRandomRoom();
    }

	public virtual void OnPhotonRandomJoinFailed() 
	{
		if(Debug.isDebugBuild) {
		Debug.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one. Calling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");
		}

		RoomOptions roomOptions = new RoomOptions();
		// A null room name lets the server pick one, and two seats match the closing check in
		// OnJoinedRoom.
		roomOptions.MaxPlayers = 2;

		PhotonNetwork.CreateRoom(null, roomOptions, null);
	}

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
		if(Debug.isDebugBuild) {
        Debug.LogError("Cause: " + cause);
		}
    }

    public virtual void OnPhotonMaxCcuReached()
    {
    }

    public void OnJoinedRoom()
    {
        if(Debug.isDebugBuild) {
            Debug.Log("방에 입장했을 경우");
        }

        isDogFight = true;
        WaitPopup.state = WaitPopup.STATE.None;

        DebugUserInfo();

        // 로딩된 플레이어의 순번 할당..
        if (PhotonNetwork.playerList.Length % 2 != 0) {
            // Worked values: 1 player gives 0 and 3 give 2, while 2 players give 2 - 1 + 8 = 9 and
            // 4 give 11. Odd and even counts therefore land in separate ranges.
            plaerLoadingInx = PhotonNetwork.playerList.Length - 1; /// 0, 2, 4, 6
        } else {
            plaerLoadingInx = PhotonNetwork.playerList.Length - 1 + 8; /// 9, 11, 13, 15
        }

        if (PhotonNetwork.playerList.Length >= 2) {
            // Closing the room once two players are in stops further random joins from landing
            // here.
            PhotonNetwork.room.IsOpen = false;
        }

        Debug.Log("+++PhotonNetwork.room.IsOpen : " + PhotonNetwork.room.IsOpen);

        // The coroutine runs on this component, so it stops if this object is destroyed.
        StartCoroutine(TagMgr.GameMgr.LoadingNet ());

    }

    public void OnCreatedRoom()
    {
		Debug.Log ("방이 만들어졌을 때..");
    }

    public void OnLeftRoom()
    {
		if(Debug.isDebugBuild) {
			Debug.Log("방에서 퇴장");
		}
        DebugUserInfo();
    }

    public void OnPhotonPlayerConnected()
    {
		if(Debug.isDebugBuild) {
			Debug.Log("다른 사용자가 방에 입장했을 경우");
		}
			
        DebugUserInfo();
    }

    public void OnPhotonPlayerDisconnected()
    {
		if(Debug.isDebugBuild) {
			Debug.Log("다른 플레이어가 방에서 퇴장했을 경우");
		}
        DebugUserInfo();
    }

	public void StartLoading()
	{		
		WaitPopup.state = WaitPopup.STATE.DogFight;

		StartCoroutine (TagMgr.PhotonMgr.LoadScene ());
	}

	public IEnumerator LoadScene()
	{
		LoadingMgr.sceneName = string.Empty;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("LoadingUIScene");
		var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (LoadingMgr.SCENE_MULTIPLAY, UnityEngine.SceneManagement.LoadSceneMode.Additive);

		// Yields each frame until the additive load finishes, so Connect, and through it
		// OnJoinedRoom's LoadingNet call, runs only after the multiplay scene exists.
		while (!async.isDone) {
			yield return true;
		}

		if(Debug.isDebugBuild) {
			Debug.Log("씬이 먼저 로드 된다음에 룸을 만들어야한다.!!!!");
		}

		Connect ();
	}


    private void DebugUserInfo()
    {

        if(Debug.isDebugBuild) {
            for(int i = 0; i < PhotonNetwork.playerList.Length; i++) {
                // Splits the NickName built in Connect; a name with fewer than two parts skips the
                // id and nick lines.
                string[] strs = PhotonNetwork.playerList[i].NickName.Split(new char[] { ';' });

                Debug.Log("++++++++++++++++++++++++++++++++++++");
                Debug.Log("strs cnt: " + strs.Length);
                if(2 <= strs.Length) {
                    Debug.Log("PhotonNetwork.playerList userId : " + strs[0]);
                    Debug.Log("PhotonNetwork.playerList nick: " + strs[1]);
                } 					

                Debug.Log("PhotonNetwork.playerList Score: " + ScoreExtensions.GetScore(PhotonNetwork.playerList[i]));
                Debug.Log("PhotonNetwork.playerList NickName: " + PhotonNetwork.playerList[i].NickName);
            }
        }
    }

	public void CountDownStartNet()
	{
		Debug.Log("++++++++++++++++++++++++++++++++CountDownStartNet");

		// Closes the room again so that nobody joins during the countdown.
		PhotonNetwork.room.IsOpen = false;
		// Invoke finds the method by its name string, so renaming StartNet breaks the countdown
		// without any compile error.
		Invoke ("StartNet", 3f);
	}

	public  void StartNet(){
		Debug.Log("++++++++++++++++++++++++++++++++StartNet");

		// Runs only on the client that owns TagMgr.AirplaneCtl's view.
		if(TagMgr.AirplaneCtl.photonView.isMine) {
			Debug.Log("++++++++++++++++++++++++++++++++2222222222222");

			// In offline mode GameStartNet is called directly; online it goes out as an RPC to all
			// clients, this one included.
			if (PhotonNetwork.offlineMode) {
				TagMgr.AirplaneCtl.GameStartNet ();
			} else {
				TagMgr.AirplaneCtl.photonView.RPC ("GameStartNet", PhotonTargets.All);
			}
		}
	}

	///////////////////////////////////////////////// (E)DogFight
}
