// Stand-in for NGUI UIAtlas: an atlas asset reference; holds nothing.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
