/*
 * Handles the reply to a nation rank request for the player. On success, the first returned score
 * goes to RankManager as the nation rank, which is then shown, and the response text and a success
 * code are kept. On failure, the exception text and its HTTP and app error codes are kept instead.
 * Until a callback runs, the error code reads STATUS_WATEING.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace AssemblyCSharp{
	public class ScoreBoardResponseNationMyRank:App42CallBack{

		private int httpErrorCode;

		private string result = string.Empty;

		private int appErrorCode = Constant.STATUS_WATEING;
		public ScoreBoardResponseNationMyRank (){
		}
		
		public void OnSuccess(object obj){
			Game game = obj as Game;
			
			if (obj != null) {
				IList<Game.Score> scoreList = game.GetScoreList();
				
				if (scoreList != null && scoreList.Count > 0) {
					Singleton<RankManager>.Instance.SetNationMyRank(scoreList[0]);
				}
				
				// ShowNationMyRank is still called when the list is empty, so any nation rank set
				// earlier stays as it was.
				Singleton<RankManager>.Instance.ShowNationMyRank();
				
				result = obj.ToString ();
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
