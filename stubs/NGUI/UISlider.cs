// Replacement of the NGUI 3 plug-in: UISlider, a progress bar the player can drag.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
