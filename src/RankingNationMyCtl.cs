/*
 * Creates 50 rank slots stacked under this object at start, clears the player's own labels and
 * registers itself in TagMgr; InitRankOnClick then re-runs Init on each slot's RankOnClick.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingNationMyCtl : MonoBehaviour {

	public GameObject rank_slot;
	public UILabel myNickName;
	public UILabel myRank;
	public UILabel myScore;
	
	List<GameObject> objs = new List<GameObject>();
	public List<RankOnClick> rankOnClick = new List<RankOnClick>();
	public float posY = 435f;
	public float Height = 48f;
	
	void Start () {
		TagMgr.RankingNationMyCtl = this;	
		myNickName.text = string.Empty;
		myRank.text = string.Empty;
		myScore.text = string.Empty;
		Init();
	}
	
	void Init()
	{
		for(int i = 0; i < 50; i++)
		{
			objs.Add( Instantiate( rank_slot , Vector3.zero, Quaternion.identity ) );
			objs[i].transform.parent = transform;
			objs[i].transform.localScale = Vector3.one;
			// Slots stack downward from posY: with defaults, slot 2 sits at 435 - 2 * 48 = 339.
			objs[i].transform.localPosition = new Vector3( 0f , posY - i * Height , 0f );
			rankOnClick.Add( objs[i].GetComponent<RankOnClick>() );
		}
	}
	
	public void InitRankOnClick()
	{
		for(int i = 0; i < rankOnClick.Count; i++)
			rankOnClick[i].Init();
	}
}
