/*
 * Handles the App42 game-service reply to a country rank query. On success it passes the first
 * returned score to RankManager, asks RankManager to show the rank, and records the result text
 * and status. The getters let callers poll for the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.game;

namespace AssemblyCSharp
{
	public class ScoreBoardResponseContryMyRank : App42CallBack
	{
		private int httpErrorCode;
		private string result = string.Empty;
		/// <summary>
		/// Stays at the waiting status until OnSuccess or OnException replaces it.
		/// </summary>
		private int appErrorCode = Constant.STATUS_WATEING;

		public ScoreBoardResponseContryMyRank()
		{
		}

		public void OnSuccess(object obj)
		{
			Game parseObj =  obj as Game;
			if(obj != null)
			{
				IList<Game.Score> scoreList = parseObj.GetScoreList();
				if(scoreList != null && scoreList.Count >0)
				{
					Singleton<RankManager>.Instance.SetContryMyRank(scoreList[0]);
				}

				// Runs even when the score list is empty, so the display is asked for without a
				// new rank.
				Singleton<RankManager>.Instance.ShowContryMyRank();
				result = parseObj.ToString();
				appErrorCode = Constant.STATUS_SUCCESS;
			}
		}

		public void OnException(Exception e)
		{
			result = e.ToString();             
			App42Exception ex = (App42Exception)e;
			httpErrorCode = ex.GetHttpErrorCode();
			appErrorCode = ex.GetAppErrorCode();
		}

		public string getResult() {
			return result;
		}
		public int getHttpErrorCode() {
			return httpErrorCode;
		}
		public int getAttErrorCode() {
			return appErrorCode;
		}
	}
}
