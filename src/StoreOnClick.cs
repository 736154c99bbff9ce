using AssemblyCSharp;
using UnityEngine;

/// <summary>
/// Drives one shop slot: it pulses its tween only while selected, shows the purch marker for owned
/// fighters, and sets the shared selection and press flag.
/// </summary>
public class StoreOnClick : MonoBehaviour
{
    public int idx;
    private UISprite sprite;
    private Color color;
    private TweenColor tweenColor;
    private Color from;
    private Color to;

    public UITexture plaen;

    public GameObject purch;

    void Awake()
    {
        sprite = gameObject.GetComponent<UISprite>();
        color = sprite.color;
        tweenColor = gameObject.GetComponent<TweenColor>();
        from = tweenColor.from;
        to = tweenColor.to;
    }
    void Start()
    {
        StoreUpdate();
    }
    void StoreUpdate()
    {
        plaen.mainTexture = TagMgr.Store.planes[idx];

        int fighterIdx = TableMgr.shop_fighter[idx].FighterIndex;
        // Any character other than 'X' at the fighter's position in userAirplaneIdx shows purch.
        if (Constant.Instance.userAirplaneIdx[fighterIdx] != 'X')
        {
            purch.SetActive(true);
        }
        else
        {
            purch.SetActive(false);
        }
    }
    void LateUpdate()
    {
        if (StoreCtl.selectidx == idx)
        {
            tweenColor.from = from;
            tweenColor.to = to;
        }
        else
        {
            // Equal from and to colors flatten the tween for unselected slots.
            tweenColor.from = color;
            tweenColor.to = color;
        }

        StoreUpdate();
    }
    void OnPress(bool isDown)
    {
        StoreCtl.isPress = isDown;
    }
    void OnClick()
    {
        if (StoreCtl.selectidx != idx)
        {
            // InitRot runs before selectidx changes, so it snaps the old plane back. Its reset
            // rot.y then also applies to the newly selected one.
            TagMgr.StorePivot.InitRot();
        }
        StoreCtl.selectidx = idx;
    }
}
