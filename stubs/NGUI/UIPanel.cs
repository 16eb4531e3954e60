// Replacement of the NGUI 3 plug-in: UIPanel, a group of widgets with a clipping offset.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>Offset of the clipping area.</summary>
	public Vector2 clipOffset;
}
