/*
 * Registers itself as TagMgr.Item_Popup at Start and starts hidden. It fills the name and
 * description labels from TableMgr for an item index, and it shows or hides itself by enabling or
 * disabling its UIPanel.
 */
using UnityEngine;

public class Item_Popup : MonoBehaviour {

	public UILabel itemName;
	public UILabel itemDesc;

	UIPanel panel;

	// Use this for initialization
	void Start () {
		TagMgr.Item_Popup = this;
		panel = this.gameObject.GetComponent<UIPanel>();
		panel.enabled = false;
	}
	
	public void ShowInfo(int idx)
	{
		itemName.text = TableMgr.Item_Info_Name(idx);
		itemDesc.text = TableMgr.Item_Info_Desc(idx);

		panel.enabled = true;
	}

	public void Hide()
	{
		panel.enabled = false;
	}

}
