/*
 * Handles the reply to a personal rank request. On success, the first returned score goes to
 * RankManager, which is then asked to show it, and the response text and a success code are kept.
 * On failure, the exception text and its HTTP and app error codes are kept instead. Until a
 * callback runs, the error code reads STATUS_WATEING.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace AssemblyCSharp{
	public class ScoreBoardResponseMyRank:App42CallBack{

		private int httpErrorCode;

		private string result = string.Empty;

		private int appErrorCode = Constant.STATUS_WATEING;

		public ScoreBoardResponseMyRank (){
		}

		public void OnSuccess(object obj){
			Game game = obj as Game;

			if (obj != null) {
				IList<Game.Score> scoreList = game.GetScoreList();

				if (scoreList != null && scoreList.Count > 0) {
					Singleton<RankManager>.Instance.SetMyRank(scoreList[0]);
				}
				
				// ShowMyRank is still called when no score came back, so any rank set earlier is
				// left unchanged.
				Singleton<RankManager>.Instance.ShowMyRank();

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
