/*
 * Fills a label with text looked up by index, then hides its own game object once a countdown
 * expires, restoring the countdown so a later reactivation waits the full time again.
 */
using UnityEngine;

public class GameText : MonoBehaviour
{
    public UILabel textLable;
    private float DeleteTimeBackup;
    public float DeleteTime = 3f;
    public int TextIdx = 111;
    // Use this for initialization
    void Start()
    {
        DeleteTimeBackup = DeleteTime;
        // A negative TextIdx skips the lookup and keeps the label's existing text.
        if(-1 < TextIdx)
        {
            textLable.text = TableMgr.Text_UIGetText(TextIdx);
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        DeleteTime -= Time.deltaTime;
        if(DeleteTime < 0)
        {
            DeleteTime = DeleteTimeBackup;
            this.gameObject.SetActive(false);
        }
    }
}
