// Stand-in for the EZ GUI plugin's UIButton3D.
using UnityEngine;

public class UIButton3D : MonoBehaviour
{
}
