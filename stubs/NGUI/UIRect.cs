// Replacement of the NGUI 3 plug-in: UIRect, the base of every drawable UI element (widgets and panels).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>Opacity of the element, 0..1.</summary>
	public abstract float alpha { get; set; }
}
