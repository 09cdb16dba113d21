// Stand-in for the EZ GUI plugin's UIPanel, the panel a UIPanelManager shows.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int index;
	public bool IsTransitioning;
}
