using UnityEngine;

public class BtnBoosterUp : MonoBehaviour {

    private float coolTimeCur;
    private float coolTimeMax;
    public UISprite timer;
    public bool isCoolTimeOver = false;

	// Use this for initialization
	void Start () {
        TagMgr.BtnBoosterUp = this;

    }

    public void SetCoolTime(float cooltime)
    {
        coolTimeMax = cooltime;
        coolTimeCur = cooltime;
    }

    public bool isReay()
    {
        if (0 < coolTimeCur)
            return false;

        // Ready also needs isCoolTimeOver, which LateUpdate sets once the cooldown has run out.
        return isCoolTimeOver;

    }
    
   

	// Update is called once per frame
	void LateUpdate () {

        if(0 < coolTimeCur)
        {
            coolTimeCur -= Time.deltaTime; 
            // The fill falls from 1 toward 0, e.g. 4 left of 10 gives 0.4.
            timer.fillAmount = coolTimeCur / coolTimeMax;

            isCoolTimeOver = false;
        }
        else
        {
            isCoolTimeOver = true;
        }
        
        
        
    }
}
