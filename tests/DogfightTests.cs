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
        Assert.True(TagMgr.GameMgr.isPause);
    }

    [Fact]
    public void TheSecondPlayerStartsTheCountdownAndTheSortie()
    {
        ToArena();
        TestGame.Run("opponent Ace", "seconds 2");
        Assert.True(TagMgr.GameMgr.isPause);

        TestGame.Run("seconds 4");
        Assert.False(TagMgr.GameMgr.isPause);
        Assert.True(TagMgr.GameUIMgr.inGame.activeSelf);
    }

    [Fact]
    public void HittingTheOpponentRaisesTheShootersScore()
    {
        ToArena();
        TestGame.Run("opponent Ace", "seconds 6");
        AirplaneCtl opponent = Object.FindObjectsOfType<AirplaneCtl>().Single(p => !p.photonView.isMine);
        int hp = opponent.hp;

        GameObject round = TagMgr.BulletMgr.Create(0, opponent.transform.position, Quaternion.identity);
        BulletCtl bullet = round.GetComponent<BulletCtl>();
        bullet.SetAirplane(TagMgr.AirplaneCtl);
        bullet.subHp = 7;
        TestGame.Run("frames 3");
        Assert.Equal(10, PhotonNetwork.player.GetScore());
        Assert.Equal(hp - 7, opponent.hp);
    }
}
