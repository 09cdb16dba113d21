// Stand-in for the EZ GUI plugin's UIScrollList.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public UIListItem SelectedItem;

	private List<UIListItem> items = new List<UIListItem>();

	public void ClearList(bool destroy)
	{
		if (destroy)
			foreach (UIListItem item in items)
				Destroy(item.gameObject);
		items.Clear();
		SelectedItem = null;
	}

	public UIListItem CreateItem(GameObject prefab)
	{
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.transform.parent = transform;
		UIListItem item = obj.GetComponent<UIListItem>();
		if (item == null)
			item = obj.AddComponent<UIListItem>();
		items.Add(item);
		return item;
	}

	public UIListItem CreateItem(GameObject prefab, string text)
	{
		UIListItem item = CreateItem(prefab);
		item.Text = text;
		return item;
	}

	// The user picks the item at this index (0 is the first created).
	public void SetSelectedItem(int index)
	{
		SelectedItem = items[index];
	}
}
