// Stand-in for the EZ GUI plugin's UIBtnChangePanel.
using UnityEngine;

public class UIBtnChangePanel : MonoBehaviour
{
}
