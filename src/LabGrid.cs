/*
 * Builds one list entry per research row linked to this tab and the selected fighter's grade,
 * stacking cloned item prefabs downward. ResetData later refreshes those same entries in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LabGrid : MonoBehaviour
{
	public GameObject item;

	public short tabIndex;

	public UIGrid grid;

	private GameObject[] objs;

	private LabOnClick[] items;

	private void Start()
	{
		if (this.grid == null)
		{
			this.grid = base.GetComponent<UIGrid>();
		}
		// The rows come from this tab and the grade of the fighter at MainPivot.selectIdx; the
		// list length fixes how many entries exist.
		List<short> list = TableMgr.researchTabGradeLink[this.tabIndex][TableMgr.fighter[MainPivot.selectIdx].Grade];
		int count = list.Count;
		this.objs = new GameObject[count];
		this.items = new LabOnClick[count];
		for (int i = 0; i < count; i++)
		{
			this.objs[i] = UnityEngine.Object.Instantiate(this.item, Vector3.zero, Quaternion.identity);
			this.objs[i].transform.parent = base.transform;
			this.objs[i].transform.localScale = Vector3.one;
			// Entries step down by one cell height, so with a cellHeight of 80 the third entry (i
			// = 2) sits at y = -160.
			this.objs[i].transform.localPosition = new Vector3(0f, i * -this.grid.cellHeight, 0f);
			this.items[i] = this.objs[i].GetComponent<LabOnClick>();
			this.items[i].SetValue(list[i]);
		}
	}

	/// <summary>
	/// Does nothing before Start has built the entries. Otherwise it needs the current list to hold
	/// at least as many rows as Start created.
	/// </summary>
	public void ResetData()
	{
		if (this.objs == null)
		{
			return;
		}
		List<short> list = TableMgr.researchTabGradeLink[this.tabIndex][TableMgr.fighter[MainPivot.selectIdx].Grade];
		for (int i = 0; i < this.objs.Length; i++)
		{
			this.items[i].SetValue(list[i]);
		}
	}
}
