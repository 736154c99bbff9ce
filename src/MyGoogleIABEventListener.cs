using System.Collections;
using UnityEngine;

/// <summary>
/// Buys the selected store index (StoreCtl.selectidx: 0 to 5 the in-game cash rows, 6 and up the
/// packages) through Google Play billing: a paid purchase grants it (GameUIMgr.GetGold,
/// Package.GetPackage); otherwise the wait popup closes and the player is told.
/// </summary>
public class MyGoogleIABEventListener : MonoBehaviour
{
	void Awake()
	{
		TagMgr.MyGoogleIABEventListener = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnEnable()
	{
		GoogleIAB.purchaseSucceededEvent += purchaseSucceeded;
		GoogleIAB.purchaseFailedEvent += purchaseFailed;
	}

	void OnDisable()
	{
		GoogleIAB.purchaseSucceededEvent -= purchaseSucceeded;
		GoogleIAB.purchaseFailedEvent -= purchaseFailed;
	}

	/// <summary>One product per store index: the cash rows, then the packages.</summary>
	public static string GetSku(int storeIndex)
	{
		return storeIndex < 6 ? "gold_" + storeIndex : "package_" + (storeIndex - 6);
	}

	public void consumeProduct()
	{
		GoogleIAB.purchaseProduct(GetSku(StoreCtl.selectidx));
	}

	void purchaseSucceeded(string sku)
	{
		// GetGold's own reply closes its wait popup and shows the result.
		if (StoreCtl.selectidx < 6)
		{
			TagMgr.GameUIMgr.GetGold();
			return;
		}
		Package.Instance.GetPackage();
		WaitPopup.state = WaitPopup.STATE.None;
	}

	void purchaseFailed(string error)
	{
		// The wait popup is the lobby's, or the mission's for its cash tab.
		Stack waitPopup = TagMgr.MainUIMgr != null ? TagMgr.MainUIMgr.waitPopup : TagMgr.GameUIMgr.waitPopup;
		if (waitPopup.Count > 0)
			Destroy((GameObject)waitPopup.Pop());
		WaitPopup.state = WaitPopup.STATE.None;
		if (TagMgr.MainUIMgr != null)
			TagMgr.MainUIMgr.CreatePopup(27);
		else
			TagMgr.GameUIMgr.CreatePopup(27);
	}
}
