// Replacement of the NGUI 3 plug-in: UIWidgetContainer, the base of interactive controls (buttons, bars).
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
