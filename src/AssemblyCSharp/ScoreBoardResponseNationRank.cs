/*
 * Fills the nation ranking screen from a leaderboard reply. It first resets the clickable rows,
 * then walks the score list. Entries 0 to 2 fill the top three slots, using the user name as both
 * the flag sprite and the label. Later entries go to rankOnClick rows, shifted down by three, with
 * their 1-based rank.
 */
using System;
using JsonFx.Json;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace AssemblyCSharp{
	public class ScoreBoardResponseNationRank:App42CallBack{

		private int httpErrorCode;

		private string result = string.Empty;

		private int appErrorCode = Constant.STATUS_WATEING;
		
		public void OnSuccess(object obj){
			// This reset runs before the type check, so it happens even when the reply is not a
			// Game.
			TagMgr.RankingNationCtl.InitRankOnClick();

			if( obj is Game ) {

				Game gameobj = (Game)obj;

				for(int i=0;i<gameobj. GetScoreList().Count;i++)
				{
					// Each of the first three branches writes to the same index in nation, name
					// and score. With "n0", a value of 12345 shows as 12,345 in an English
					// culture.
					if(i==0)		//1위
					{
						TagMgr.RankingNationCtl.nation[i].spriteName = gameobj.GetScoreList()[i].GetUserName();
						TagMgr.RankingNationCtl.name[i].text = gameobj.GetScoreList()[i].GetUserName();
						TagMgr.RankingNationCtl.score[i].text = gameobj.GetScoreList()[i].GetValue().ToString("n0");
					}
					else if(i==1)
					{
						TagMgr.RankingNationCtl.nation[i].spriteName = gameobj.GetScoreList()[i].GetUserName();
						TagMgr.RankingNationCtl.name[i].text = gameobj.GetScoreList()[i].GetUserName();
						TagMgr.RankingNationCtl.score[i].text = gameobj.GetScoreList()[i].GetValue().ToString("n0");
					}
					else if(i==2)
					{
						TagMgr.RankingNationCtl.nation[i].spriteName = gameobj.GetScoreList()[i].GetUserName();
						TagMgr.RankingNationCtl.name[i].text = gameobj.GetScoreList()[i].GetUserName();
						TagMgr.RankingNationCtl.score[i].text = gameobj.GetScoreList()[i].GetValue().ToString("n0");
					}
					else
					{

						// The fourth entry (i = 3) goes to rankOnClick[0] with rank 4, so
						// rankOnClick needs at least Count minus 3 rows.
						TagMgr.RankingNationCtl.rankOnClick[i-3].SetText(gameobj.GetScoreList()[i].GetUserName(),gameobj.GetScoreList()[i].GetValue(),i+1);


					}
				}

				// Unlike the other score callbacks, result is not set here, so getResult stays
				// empty after a successful call.
				appErrorCode = Constant.STATUS_SUCCESS;
			}
		}
		
		public void OnException(Exception e){
			
			result = e.ToString ();
			
			App42Exception ex = (App42Exception)e;
			httpErrorCode = ex.GetHttpErrorCode ();
			appErrorCode = ex.GetAppErrorCode ();
		}
		
		public string getResult(){
			return result;
		}
		
		public int getHttpErrorCode(){
			return httpErrorCode;
		}
		
		public int getAttErrorCode(){
			return appErrorCode;
		}
	}
	
}
