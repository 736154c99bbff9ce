using UnityEngine;

/// <summary>
/// One row of the in-game coin and cash shop (store_02): clicking it selects its exchange row, as
/// a store entry selects its fighter.
/// </summary>
public class ExchangeOnClick : MonoBehaviour
{
    public int idx;

    void OnClick()
    {
        StoreCtl.selectidx = idx;
    }

    /// <summary>
    /// A cash row's buy: the gold is paid for through billing, whose paid answer runs
    /// GameUIMgr.GetGold (with its own wait popup), as Package.Click_Buy does for a package.
    /// </summary>
    public void Click_Buy()
    {
        StoreCtl.selectidx = idx;
        WaitPopup.state = WaitPopup.STATE.Gold;
        TagMgr.MyGoogleIABEventListener.consumeProduct();
    }
}
