// Replacement of the NGUI 3 plug-in: UIGrid, a grid whose cell height the ranking list reads.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
	public float cellHeight = 200f;
}
