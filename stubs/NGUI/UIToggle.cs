// Replacement of the NGUI 3 plug-in: UIToggle, a check box (the game only declares a field of it).
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
}
