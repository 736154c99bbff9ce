using System;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;

namespace AssemblyCSharp
{
	/// <summary>
	/// The reply to a ranking board request ("AllRank", "NationRank" or "ContryRank"): the board is
	/// cached in RankManager, not asked again until the next day, and shown.
	/// </summary>
	public class CustomCodeResponseRank : App42Response
	{
		readonly string board;

		public CustomCodeResponseRank(string board)
		{
			this.board = board;
		}

		public override void OnSuccess(object response)
		{
			result = response.ToString();
			RankManager rank = Singleton<RankManager>.Instance;
			switch (board)
			{
				case "AllRank":
					rank.SetAllRank(result);
					rank.SetReqTimeAllRank();
					rank.ShowAllRank();
					break;
				case "NationRank":
					rank.SetNationRank(result);
					rank.SetReqTimeNationRank();
					break;
				case "ContryRank":
					rank.SetContryRank(result);
					rank.SetReqTimeContryRank();
					rank.ShowContryRank();
					break;
			}
			appErrorCode = Constant.STATUS_SUCCESS;
		}
	}
}
