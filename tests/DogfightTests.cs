/*
 * Drives the dogfight mode: ToArena starts a fresh save, enters the lobby and opens the arena, and
 * the "opponent Ace" script command brings in a second player. Shoot fires a round tied to the
 * local plane through SetAirplane, so a hit counts as this player's.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DogfightTests
{
    static void ToArena()
    {
        TestGame.Start(TestGame.NewSaveDir());
        TestGame.ToLobby();
        TestGame.Run("call MainUIMgr.Main_GoDogFight", "seconds 2");
    }

    [Fact]
    public void AloneTheDogfightMakesARoomAndWaits()
    {
        ToArena();
        Assert.True(PhotonMgr.isDogFight);
        Assert.True(TagMgr.GameMgr.bLoadingCpmplete);
        Assert.True(TagMgr.GameMgr.isPause);
        TestGame.Run("seconds 5");
        // Alone, the match must stay paused even after five more seconds.
        Assert.True(TagMgr.GameMgr.isPause);
    }

    [Fact]
    public void TheSecondPlayerStartsTheCountdownAndTheSortie()
    {
        ToArena();
        TestGame.Run("opponent Ace", "seconds 2");
        // Two seconds after the opponent joins, the game is still paused; by six seconds the
        // countdown must have ended.
        Assert.True(TagMgr.GameMgr.isPause);

        TestGame.Run("seconds 4");
        Assert.False(TagMgr.GameMgr.isPause);
        Assert.True(TagMgr.GameUIMgr.inGame.activeSelf);

        // Losing focus does not pause a match.
        EngineHost.SendToAll("OnApplicationFocus", false);
        TestGame.Run("frames 1");
        Assert.False(TagMgr.GameUIMgr.pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void HittingTheOpponentRaisesTheShootersScore()
    {
        ToArena();
        TestGame.Run("opponent Ace", "seconds 6");
        AirplaneCtl opponent = Object.FindObjectsOfType<AirplaneCtl>().Single(p => !p.photonView.isMine);
        int hp = opponent.hp;

        Shoot(opponent, 7);
        // A hit raises the shooter's score by 10, whatever its damage of 7.
        Assert.Equal(10, PhotonNetwork.player.GetScore());
        Assert.Equal(hp - 7, opponent.hp);

        // Alone (offline), a hit is taken once too.
        PhotonNetwork.offlineMode = true;
        Shoot(opponent, 7);
        // Offline, hp falls by 7 once more, to hp - 14, not by twice that.
        Assert.Equal(hp - 14, opponent.hp);
    }

    static void Shoot(AirplaneCtl plane, int damage)
    {
        GameObject round = TagMgr.BulletMgr.Create(0, plane.transform.position, Quaternion.identity);
        BulletCtl bullet = round.GetComponent<BulletCtl>();
        bullet.SetAirplane(TagMgr.AirplaneCtl);
        bullet.subHp = damage;
        TestGame.Run("frames 3");
    }

    [Fact]
    public void AFallenOpponentRespawnsOnceItsFallIsOverAndLeavesThisPlayersHudAlone()
    {
        ToArena();
        TestGame.Run("opponent Ace", "seconds 6");
        AirplaneCtl opponent = Object.FindObjectsOfType<AirplaneCtl>().Single(p => !p.photonView.isMine);
        TestGame.Run("call GameUIMgr.InGame_BombRelease", "frames 1");
        // The bomb button goes unready after a release; it must stay so after the opponent falls
        // and respawns at full tHP, since that respawn must not reset this player's HUD.
        Assert.False(TagMgr.BtnBomb.isReay());

        Shoot(opponent, opponent.hp);
        Assert.True(opponent.hp <= 0);
        TestGame.Run("seconds 2.5");
        Assert.Equal(opponent.tHP, opponent.hp);
        Assert.False(TagMgr.BtnBomb.isReay());
    }
}
