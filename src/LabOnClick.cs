/*
 * Shows one research row: its icon, its name, one or two item costs and a button. The button is
 * enabled only when the row is not maxed and the player holds enough of each cost item. SetValue
 * fills everything from the row index, and Research hands the row to the lab popup through the
 * static selectedIndex.
 */
using System;
using UnityEngine;

public class LabOnClick : MonoBehaviour
{
	/// <summary>
	/// Written by Research just before ShowLabPopup is called, so the popup reads the row that was
	/// last clicked.
	/// </summary>
	public static int selectedIndex;

	public UISprite iconItem;

	public UISprite iconType1;

	public UISprite iconType2;

	public UILabel labelName;

	public UILabel labelType1;

	public UILabel labelType2;

	public UILabel labelButton;

	public UIButton button;

	private int index;

	private string[] separators = new string[]
	{
		" / ",
		"-"
	};

	/// <summary>
	/// NGUI color tag that shows owned/needed in red when the player is short; for example, 300
	/// owned of 1200 needed prints 300/1,200.
	/// </summary>
	private string format = "[FF0000FF]{0:n0}/{1:n0}[-]";

	public void SetValue(int idx)
	{
		this.index = idx;
		short uPType = TableMgr.researchInstitute_Info[this.index].UPType;
		int priceType = TableMgr.researchInstitute_Info[this.index].PriceType1;
		int priceType2 = TableMgr.researchInstitute_Info[this.index].PriceType2;
		this.iconItem.spriteName = TableMgr.researchType[uPType].IconName;
		this.iconType1.spriteName = TableMgr.item_info[priceType].imageName;
		string[] texts = TableMgr.researchType[TableMgr.researchInstitute_Info[this.index].UPType].Text.Split(this.separators, StringSplitOptions.None);
		// The type text is split on " / " and "-". The name is the part after the first separator,
		// or the whole text when no separator appears.
		this.labelName.text = ((texts.Length > 1) ? texts[1] : texts[0]);
		// The row counts as maxed after 15 research steps, or when the aircraft stat has reached
		// its cap; for the reload time the comparison is reversed, so reaching the cap means going
		// at or below it.
		if (TableMgr.GetResearchInstituteCount(Lab.index, (TableMgr.eRESEARCH_TYPE)uPType) >= TableMgr.MAX_RESEARCH_STEP || (uPType != (short)TableMgr.eRESEARCH_TYPE.FIRE_RELOAD && TableMgr.GetAirplaneData(Lab.index, (TableMgr.eRESEARCH_TYPE)uPType) >= TableMgr.GetMaxData(Lab.index, (TableMgr.eRESEARCH_TYPE)uPType)) || (uPType == (short)TableMgr.eRESEARCH_TYPE.FIRE_RELOAD && TableMgr.GetAirplaneData(Lab.index, (TableMgr.eRESEARCH_TYPE)uPType) <= TableMgr.GetMaxData(Lab.index, (TableMgr.eRESEARCH_TYPE)uPType)))
		{
			this.labelButton.text = "MAX";
			this.SetActiveButton(false);
			this.labelType1.text = "-";
			// A negative PriceType2 means the row has a single cost, so the second icon and label
			// are hidden.
			if (priceType2 >= 0)
			{
				this.iconType2.spriteName = TableMgr.item_info[priceType2].imageName;
				this.labelType2.text = "-";
			}
			else
			{
				this.iconType2.gameObject.SetActive(false);
				this.labelType2.gameObject.SetActive(false);
			}
			this.SetActiveButton(false);
		}
		else
		{
			this.labelButton.text = TableMgr.Text_UIGetText(134);
			// The returned array holds the first cost at position 0 and the second at position 1.
			int[] researchInstitutePrice = TableMgr.GetResearchInstitutePrice(Lab.index, (TableMgr.eRESEARCH_TYPE)TableMgr.researchInstitute_Info[this.index].UPType, this.index);
			int userItemCnt = AssemblyCSharp.Constant.Instance.GetUserItemCnt(priceType);
			// This lookup runs even when PriceType2 is negative, and canPay2 still takes part in
			// the button check.
			int userItemCnt2 = AssemblyCSharp.Constant.Instance.GetUserItemCnt(priceType2);
			bool canPay1 = userItemCnt >= researchInstitutePrice[0];
			bool canPay2 = userItemCnt2 >= researchInstitutePrice[1];
			if (canPay1)
			{
				this.labelType1.text = researchInstitutePrice[0].ToString("n0");
			}
			else
			{
				this.labelType1.text = string.Format(this.format, userItemCnt, researchInstitutePrice[0]);
			}
			if (priceType2 >= 0)
			{
				this.iconType2.spriteName = TableMgr.item_info[priceType2].imageName;
				if (canPay2)
				{
					this.labelType2.text = researchInstitutePrice[1].ToString("n0");
				}
				else
				{
					this.labelType2.text = string.Format(this.format, userItemCnt2, researchInstitutePrice[1]);
				}
			}
			else
			{
				this.iconType2.gameObject.SetActive(false);
				this.labelType2.gameObject.SetActive(false);
			}
			// The button is enabled only when both costs are covered.
			this.SetActiveButton(canPay1 && canPay2);
		}
	}

	/// <summary>
	/// When isMaxResearch reports true for the current fighter, this opens the LabLevelupLack popup
	/// and selects no row.
	/// </summary>
	public void Research()
	{
		if (AssemblyCSharp.Constant.Instance.isMaxResearch(Lab.index))
		{
			TagMgr.MainUIMgr.CreatePopup(ePOPUP.LabLevelupLack);
			return;
		}
		LabOnClick.selectedIndex = this.index;
		TagMgr.lab.ShowLabPopup();
	}

	/// <summary>
	/// Sets the button state as well as enabled, so that its look matches whether it reacts.
	/// </summary>
	private void SetActiveButton(bool isActive)
	{
		this.button.enabled = isActive;
		this.button.state = (isActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
	}
}
