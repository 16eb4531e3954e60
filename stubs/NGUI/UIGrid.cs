// Replacement of the NGUI 3 plug-in: UIGrid, lays its children out in cells of a fixed size.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
}
