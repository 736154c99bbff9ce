/*
 * While this object is held down it shows the info popup for itemIdx, and on release it hides the
 * popup.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public int itemIdx = 0;

	void OnPress(bool isPressed)
	{
		if( isPressed == true )
		{
			// show
			TagMgr.Item_Popup.ShowInfo(itemIdx);
		}
		else
		{
			// hide
			TagMgr.Item_Popup.Hide ();
		}
	}
}
