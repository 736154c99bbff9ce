/*
 * Checks a started mission: its world and start position, the gun's rounds and bullets, and the
 * bomb release. The first test reaches a mission through the lobby; the others start one directly
 * with TestGame.Sortie.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Fact]
    public void AStartedMissionHasItsWorldAndTheFighterAtTheStart()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        // SetRight selects the next fighter before mission 0 starts, so the plane's tableIndex
        // must equal that selection.
        TestGame.Run("call MainPivot.SetRight", "call MainUIMgr.Main_GoMission 0", "seconds 3");

        TableMgr.Mission mission = TableMgr.mission[EpisodeCtl.CurrentMissionIdx()];
        Assert.Equal(mission.Mission_Terrain, TagMgr.TerrainCtl.tableIndex);
        Assert.Equal(mission.Mission_Spot, TagMgr.SpotCtl.tableIndex);
        Assert.Equal(MainPivot.selectIdx, TagMgr.AirplaneCtl.tableIndex);
        // The first spot of type 0 is taken as the start spot.
        Spot start = TagMgr.SpotCtl.GetSpots().First(s => s.type == 0);
        Assert.Equal(start.transform.position, TagMgr.AirplaneCtl.transform.position);
        // After loading, the game is expected to wait paused with timeScale 0.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("GameUIScene", EngineHost.LoadedScenes);
    }

    [Fact]
    public void TheGunSpendsRoundsWhoseBulletsFlyAndExpire()
    {
        TestGame.Sortie(0);
        AirplaneCtl plane = TagMgr.AirplaneCtl;
        int rounds = plane.gunCntCur;

        TestGame.Run("call GameUIMgr.InGame_GunPress", "frames 10");
        Assert.True(plane.gunCntCur < rounds);
        BulletCtl bullet = Object.FindObjectOfType<BulletCtl>();
        Vector3 from = bullet.transform.position;
        TestGame.Run("call GameUIMgr.InGame_GunRelease", "frames 5");
        // A positive dot product means the bullet moved along the plane's forward direction.
        Assert.True(Vector3.Dot(bullet.transform.position - from, plane.transform.forward) > 0);
        TestGame.Run("seconds 3");
        // After three seconds every bullet must have expired.
        Assert.True(bullet == null);
        Assert.Empty(Object.FindObjectsOfType<BulletCtl>());
    }

    [Fact]
    public void ReleasingTheBombDropsOneAtTheMarker()
    {
        TestGame.Sortie(0);
        AirplaneCtl plane = TagMgr.AirplaneCtl;
        // questNow[12] counts bombs dropped and must rise by one per release.
        int bombs = plane.bombCnt, dropped = AssemblyCSharp.Constant.Instance.questNow[12];

        TestGame.Run("call GameUIMgr.InGame_BombRelease", "frames 1");
        Assert.Equal(bombs - 1, plane.bombCnt);
        Assert.Equal(dropped + 1, AssemblyCSharp.Constant.Instance.questNow[12]);
        BulletCtl bomb = Object.FindObjectsOfType<BulletCtl>().Single(b => b.tableIndex == (int)BulletCtl.TABLEINDEX.BULLET_004);
        Vector3 marker = plane.bombTargetBackup.transform.position;
        // Only x and z are compared, each to one decimal place, because the bomb falls away from
        // the marker's height.
        Assert.Equal(marker.x, bomb.transform.position.x, 1);
        Assert.Equal(marker.z, bomb.transform.position.z, 1);
    }
}
