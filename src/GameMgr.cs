/*
 * Builds the game scene before play in one of two coroutines. Loading is the single-player path
 * and LoadingNet is the networked dogfight path. Start starts Loading unless a dogfight is under
 * way. Each coroutine loads only the managers that are missing, creates or reuses terrain, spots
 * and the player aircraft, then loads the UI scene additively and removes the loading manager. The
 * shared state is startPoint, the scene objects found by tag, and bLoadingCpmplete, which is
 * cleared at the start of each coroutine and set near its end. Work is split across frames by
 * WaitForEndOfFrame yields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GameMgr : MonoBehaviour
{
    /// <summary>
    /// These scene objects are found by tag or created by their managers during loading. Objects
    /// found by tag are reused instead of being created again.
    /// </summary>
    private GameObject terrainCtlObj;
    private GameObject spotCtlObj;
    private GameObject airplaneCtlObj;
    /// <summary>
    /// Spawn transform for the player aircraft and camera. Start sets it to this object's own
    /// transform, which stays in use if no spawn spot replaces it.
    /// </summary>
    private Transform startPoint;

    [System.NonSerialized]
    public bool bLoadingCpmplete = false;

    [System.NonSerialized]
    public bool isPause = true; //인게임 시작전에 InGamePopup 활성화 방지

    /// <summary>
    /// A value other than -1 overrides the mission (in debug or tutorial runs, through Start) or
    /// the fighter to create (in Loading).
    /// </summary>
    public int missionIndexTest = -1;
	public int fighterIndexTest = -1;
    
    /// <summary>
    /// Holds the type-0 spots collected by LoadingNet. It is appended to without being cleared, and
    /// plaerLoadingInx picks this player's spot from it.
    /// </summary>
    public List<Transform> startPointNet = new List<Transform> ( );

    // Use this for initialization.
    void Start ( )
    {
        // Keeps the screen awake and caps rendering at 60 frames per second for the whole session.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;

        startPoint = gameObject.transform;

        // 테스트로 선택 미션 넘버 강제 지정.
        if ( Debug.isDebugBuild || MainUIMgr.isTutorial )
        {
            // Writes the test mission into EpisodeCtl.missionIdx at selection slot 0, which
            // MissionInfoCtl.mSelectIdx is also set to.
            if ( missionIndexTest != -1 )
            {
                MissionInfoCtl.mSelectIdx = 0;
                EpisodeCtl.missionIdx [ MissionInfoCtl.mSelectIdx ] = missionIndexTest;
            }
        }
         
        // 게임 전역 매니저 register
        TagMgr.GameMgr = this;

        // In a dogfight, detected either by the PhotonMgr flag or by the wait-popup state, Start
        // loads nothing.
        if ( PhotonMgr.isDogFight || WaitPopup.state == WaitPopup.STATE.DogFight )
        {
            Debug.Log ( "로딩 안함" );
        }
        else
        {
            StartCoroutine ( Loading ( ) );
        }

    }

    /// <summary>
    /// Networked loading loads only the managers a dogfight uses. It builds terrain and spots from
    /// the current mission, places this player's aircraft on its own start spot, then loads the UI
    /// scene. With exactly two players in the room, it starts the network countdown.
    /// </summary>
    public IEnumerator LoadingNet ( )
    {
        bLoadingCpmplete = false;
        // Tables must be loaded before the mission lookups below index TableMgr.mission.
        TableMgr.LoadAll ( );

        // Each missing manager is loaded and awaited here, so later steps can call it through
        // TagMgr.
        if ( TagMgr.SoundMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<SoundMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.EtcMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<EtcMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.EffectMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<EffectMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.BulletMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<BulletMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.AirplaneMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<AirplaneMgr>.LoadManager ( true ) ); 
        }

        // An existing TerrainCtl-tagged object is kept. Otherwise the terrain for the mission's
        // terrain index is created.
        terrainCtlObj = GameObject.FindGameObjectWithTag ( "TerrainCtl" );
        if ( terrainCtlObj == null )
        { 
            int _terrain_idx = TableMgr.mission [ EpisodeCtl.CurrentMissionIdx ( ) ].Mission_Terrain; 
            terrainCtlObj = TagMgr.TerrainMgr.Create ( _terrain_idx );
            TagMgr.TerrainCtl = terrainCtlObj.GetComponent<TerrainCtl> ( );
        }
        yield return new WaitForEndOfFrame ( );

        spotCtlObj = GameObject.FindGameObjectWithTag ( "SpotCtl" );
        if ( spotCtlObj == null )
        {
            int _spot_idx = TableMgr.mission [ EpisodeCtl.CurrentMissionIdx ( ) ].Mission_Spot;
            Debug.Log ( "SPOT IDX : " + _spot_idx + " " + DifficultyBtn.DifficultyLevel + " " + MissionInfoCtl.mSelectIdx );

            spotCtlObj = TagMgr.SpotMgr.Create ( _spot_idx );
        }
        TagMgr.SpotCtl = spotCtlObj.GetComponent<SpotCtl> ( );

        // Only type-0 spots are collected in this path; NPC and item spots are not created here.
        Spot [ ] spots = TagMgr.SpotCtl.GetSpots ( );
        if ( spots != null )
        {
            for ( int i = 0; i < spots.Length; i++ )
            {
                if ( spots [ i ].type == 0 )
                {
                    startPointNet.Add ( spots [ i ].transform );
                }
            }
        }
        // This needs at least plaerLoadingInx + 1 type-0 spots. For example, with two spots,
        // loading index 1 takes the second one in GetSpots order.
        startPoint = startPointNet [ TagMgr.PhotonMgr.plaerLoadingInx ];
        yield return new WaitForEndOfFrame ( );

        if ( airplaneCtlObj == null )
        {
            if ( fighterIndexTest != -1 )
            {
                airplaneCtlObj = TagMgr.AirplaneMgr.Create ( TagMgr.PhotonMgr.plaerLoadingInx, startPoint.position, startPoint.rotation, PhotonMgr.isDogFight );
            }
            else
            {
                airplaneCtlObj = TagMgr.AirplaneMgr.Create ( TagMgr.PhotonMgr.plaerLoadingInx, startPoint.position, startPoint.rotation, PhotonMgr.isDogFight );
            }

            TagMgr.AirplaneCtl = airplaneCtlObj.GetComponent<AirplaneCtl> ( );
            // In a dogfight the aircraft's photonUserId is set to the local Photon nickname.
            if ( PhotonMgr.isDogFight )
            {
                TagMgr.AirplaneCtl.photonUserId = PhotonNetwork.player.NickName;             
            }
            TagMgr.AirplaneCtl.SetPosRot ( startPoint, TagMgr.PhotonMgr.plaerLoadingInx );
        }
        else
        {
            TagMgr.AirplaneCtl = airplaneCtlObj.GetComponent<AirplaneCtl> ( );
            TagMgr.AirplaneCtl.SetPosRot ( startPoint, TagMgr.PhotonMgr.plaerLoadingInx );
        }
        yield return new WaitForEndOfFrame ( );

        TagMgr.CameraCtl.SetPosRot ( startPoint );
        yield return new WaitForEndOfFrame ( );

        // async load scene
        AsyncOperation async = SceneManager.LoadSceneAsync ( "GameUIScene", LoadSceneMode.Additive );
        // Yields one frame per check until the additive UI scene finishes loading, so the steps
        // after it run only once that scene is in.
        while ( !async.isDone )
        {
            yield return true;
        }
        yield return new WaitForEndOfFrame ( );

        // 인게임 루틴이 시작되었음으로 로딩매니저를 지움
        if ( TagMgr.LoadingMgr != null )
        {
            // The reference is cleared as well, so later null checks on TagMgr.LoadingMgr treat it
            // as gone.
            DestroyObject ( TagMgr.LoadingMgr.gameObject );
            TagMgr.LoadingMgr = null;
            yield return new WaitForEndOfFrame ( );
        }

        yield return new WaitForEndOfFrame ( );
        TagMgr.Map.Init ( );

        yield return new WaitForEndOfFrame ( );
        TagMgr.SoundMgr.PlaySoundBGMIngame ( );

        yield return new WaitForEndOfFrame ( );
        // The flag is set only after the music starts, so anything waiting on it sees the scene
        // fully built.
        bLoadingCpmplete = true;

        if ( Debug.isDebugBuild )
        {
            Debug.Log ( "Loading() End" );
        }

        // The countdown starts only when the room holds exactly two players; with any other count
        // it is not started from here.
        if ( PhotonNetwork.playerList.Length == 2 )
        {
            TagMgr.PhotonMgr.CountDownStartNet ( );
        }
    }

    /// <summary>
    /// Single-player loading loads every manager it uses and builds terrain, skybox, spots, NPCs
    /// and drop items. It then places the selected aircraft, loads the UI scene, and ends with
    /// Time.timeScale set to 0.
    /// </summary>
    public IEnumerator Loading ( )
    {
        bLoadingCpmplete = false;
        TableMgr.LoadAll ( );

        if ( TagMgr.TerrainMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<TerrainMgr>.LoadManager ( false ) );
        }

        if ( TagMgr.SpotMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<SpotMgr>.LoadManager ( false ) );
        }

        if ( TagMgr.SoundMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<SoundMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.SkyBoxMgr == null )
        {
            yield return StartCoroutine ( SingletonGO<SkyBoxMgr>.LoadManager ( ) );
        }

        if ( TagMgr.NPCMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<NPCMgr>.LoadManager ( false ) );
        }

        if ( TagMgr.EtcMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<EtcMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.EffectMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<EffectMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.DropItemMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<DropItemMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.BulletMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<BulletMgr>.LoadManager ( true ) );
        }

        if ( TagMgr.AirplaneMgr == null )
        {
            yield return StartCoroutine ( SingletonGO2<AirplaneMgr>.LoadManager ( true ) );
        }
        // Both Init calls run after every manager above is loaded and before any spot creates NPCs
        // or drop items.
        TagMgr.NPCMgr.Init ( );
        yield return new WaitForEndOfFrame ( );
        TagMgr.DropItemMgr.Init ( );

        terrainCtlObj = GameObject.FindGameObjectWithTag ( "TerrainCtl" );
        if ( terrainCtlObj == null )
        {
            int _terrain_idx = TableMgr.mission [ EpisodeCtl.CurrentMissionIdx ( ) ].Mission_Terrain;
            terrainCtlObj = TagMgr.TerrainMgr.Create ( _terrain_idx );
            TagMgr.TerrainCtl = terrainCtlObj.GetComponent<TerrainCtl> ( );
        }
        yield return new WaitForEndOfFrame ( );

        // The skybox is created only when the mission index is inside the table and the mission's
        // skybox index is not negative. The terrain and spot lookups above and below do no such
        // range check.
        if ( EpisodeCtl.CurrentMissionIdx ( ) > -1 
            && EpisodeCtl.CurrentMissionIdx ( ) < TableMgr.mission.Count
            && TableMgr.mission [ EpisodeCtl.CurrentMissionIdx ( ) ].Mission_skybox > -1 )
        {
            TagMgr.SkyBoxMgr.Create ( TableMgr.mission [ EpisodeCtl.CurrentMissionIdx ( ) ].Mission_skybox );
        }
        yield return new WaitForEndOfFrame ( );

        spotCtlObj = GameObject.FindGameObjectWithTag ( "SpotCtl" );
        if ( spotCtlObj == null )
        {
            int _spot_idx = TableMgr.mission [ EpisodeCtl.CurrentMissionIdx ( ) ].Mission_Spot;
            Debug.Log ( "SPOT IDX : " + _spot_idx + " " + DifficultyBtn.DifficultyLevel + " " + MissionInfoCtl.mSelectIdx );

            spotCtlObj = TagMgr.SpotMgr.Create ( _spot_idx );
        }
        TagMgr.SpotCtl = spotCtlObj.GetComponent<SpotCtl> ( );

        Spot [ ] spots = TagMgr.SpotCtl.GetSpots ( );
        if ( spots != null )
        {
            for ( int i = 0; i < spots.Length; i++ )
            {
                if ( Debug.isDebugBuild )
                {
                    Debug.Log ( "TYPE: " + spots [ i ].type );
                    Debug.Log ( "INDEX: " + spots [ i ].index );
                }

                // Only spots whose spawnTime is -1 are handled during loading; a spot with any
                // other value is skipped here.
                if ( spots [ i ].spawnTime != -1 )
                {
                    continue;
                }

                // Type 1 creates an NPC and, when the spot has a move position, gives it that
                // target and the MOVE state. Type 0 sets the start point, so the last type-0 spot
                // in the array wins. Type 3 creates a drop item.
                if ( spots [ i ].type == 1 )
                {
                    GameObject _npcObj = TagMgr.NPCMgr.Create ( spots [ i ].index, spots [ i ].transform.position, spots [ i ].transform.rotation );
                    if ( _npcObj != null )
                    {
                        NPCCtl _npcCtl = _npcObj.GetComponent<NPCCtl> ( );
                        if ( null != spots [ i ].movePosition )
                        {
                            _npcCtl.nextMovePos = spots [ i ].movePosition;
                            _npcCtl.SetState ( NPCCtl.STATE.MOVE );
                        }

                    }
                    else
                    {
                        Debug.Log ( "NPC CREATE ERRER!!" );
                    }
                }

                else if ( spots [ i ].type == 0 )
                {
                    startPoint = spots [ i ].transform;
                }

                else if ( spots [ i ].type == 3 )
                {
                    TagMgr.DropItemMgr.Create ( spots [ i ].index, spots [ i ].transform.position, spots [ i ].transform.rotation );
                }
            }
        }
        yield return new WaitForEndOfFrame ( );

        // An AirplaneCtl-tagged object already in the scene is reused. Otherwise the aircraft is
        // created from the test fighter index if one is set, or from MainPivot.selectIdx.
        airplaneCtlObj = GameObject.FindGameObjectWithTag ( "AirplaneCtl" );
        if ( airplaneCtlObj == null )
        {
            if ( fighterIndexTest != -1 )
            {
                airplaneCtlObj = TagMgr.AirplaneMgr.Create ( fighterIndexTest, false );
            }
            else
            {
                airplaneCtlObj = TagMgr.AirplaneMgr.Create ( MainPivot.selectIdx, false );
				Debug.Log("MainPivot.selectIdx: " + MainPivot.selectIdx );
            }

            TagMgr.AirplaneCtl = airplaneCtlObj.GetComponent<AirplaneCtl> ( );
            // Index 0 is passed as the single-player slot, where LoadingNet passes the network
            // loading index.
            TagMgr.AirplaneCtl.SetPosRot ( startPoint, 0 );
        }
        else
        {
            TagMgr.AirplaneCtl = airplaneCtlObj.GetComponent<AirplaneCtl> ( );
            TagMgr.AirplaneCtl.SetPosRot ( startPoint, 0 );
        }
        yield return new WaitForEndOfFrame ( );

        TagMgr.CameraCtl.SetPosRot ( startPoint );
        yield return new WaitForEndOfFrame ( );

        AsyncOperation async = SceneManager.LoadSceneAsync ( "GameUIScene", LoadSceneMode.Additive );
        while ( !async.isDone )
        {
            yield return true;
        }
        yield return new WaitForEndOfFrame ( );

        // 인게임 루틴이 시작되었음으로 로딩매니저를 지움
        if ( TagMgr.LoadingMgr != null )
        {
            DestroyObject ( TagMgr.LoadingMgr.gameObject );
            TagMgr.LoadingMgr = null;
            yield return new WaitForEndOfFrame ( );
        }

        // Runs after the NPCs from the spots exist and after the UI scene is loaded.
        TagMgr.NPCMgr.SetCheckResult ( EpisodeCtl.CurrentMissionIdx ( ) );
        yield return new WaitForEndOfFrame ( );

        TagMgr.Map.Init ( );

        yield return new WaitForEndOfFrame ( );
        TagMgr.SoundMgr.PlaySoundBGMIngame ( );

        yield return new WaitForEndOfFrame ( );
        bLoadingCpmplete = true;

        if ( Debug.isDebugBuild )
        {
            Debug.Log ( "Loading() End" );
        }
        // Game time is frozen once loading ends; isPause also starts as true.
        Time.timeScale = 0;
    }



}
