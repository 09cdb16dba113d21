// Stand-in for the EZ GUI plugin's UIPanelManager.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	private UIPanel current;

	public UIPanel CurrentPanel
	{
		get
		{
			if (current == null)
				Start();
			return current;
		}
	}

	void Start()
	{
		if (current != null)
			return;
		// The first child is the panel shown first.
		UIPanel[] panels = Panels();
		if (panels.Length > 0)
			Show(panels[0]);
	}

	public void BringIn(string panelName)
	{
		foreach (UIPanel panel in Panels())
			if (panel.name == panelName)
				Show(panel);
	}

	public void MoveForward()
	{
		UIPanel[] panels = Panels();
		if (CurrentPanel.index < panels.Length)
			Show(panels[CurrentPanel.index]);
	}

	public void MoveBack()
	{
		if (CurrentPanel.index > 1)
			Show(Panels()[CurrentPanel.index - 2]);
	}

	public static void SetLayerRecursively(GameObject obj, int newLayer)
	{
		obj.layer = newLayer;
		foreach (Transform child in obj.transform)
			SetLayerRecursively(child.gameObject, newLayer);
	}

	// Every child is a panel, numbered from 1 in child order.
	UIPanel[] Panels()
	{
		UIPanel[] panels = new UIPanel[transform.childCount];
		for (int i = 0; i < panels.Length; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			panels[i] = child.GetComponent<UIPanel>();
			if (panels[i] == null)
				panels[i] = child.AddComponent<UIPanel>();
			panels[i].index = i + 1;
		}
		return panels;
	}

	// Shows the panel and hides the others.
	void Show(UIPanel panel)
	{
		foreach (UIPanel other in Panels())
			if (other != panel)
				other.gameObject.SetActiveRecursively(false);
		panel.gameObject.SetActiveRecursively(true);
		current = panel;
	}
}
