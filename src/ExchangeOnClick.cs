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
}
