using UnityEngine;

/// <summary>
/// Buys the selected package (StoreCtl.selectidx - 6) through Google Play billing: a paid purchase
/// grants it (Package.GetPackage); otherwise the wait popup closes and the player is told.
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

	public static string GetSku(int package)
	{
		return "package_" + package;
	}

	public void consumeProduct()
	{
		GoogleIAB.purchaseProduct(GetSku(StoreCtl.selectidx - 6));
	}

	void purchaseSucceeded(string sku)
	{
		Package.Instance.GetPackage();
		WaitPopup.state = WaitPopup.STATE.None;
	}

	void purchaseFailed(string error)
	{
		if (TagMgr.MainUIMgr.waitPopup.Count > 0)
			Destroy((GameObject)TagMgr.MainUIMgr.waitPopup.Pop());
		WaitPopup.state = WaitPopup.STATE.None;
		TagMgr.MainUIMgr.CreatePopup(27);
	}
}
