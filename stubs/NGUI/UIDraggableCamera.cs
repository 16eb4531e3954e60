// Replacement of the NGUI 3 plug-in: UIDraggableCamera, a UI camera the player scrolls up and down.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	/// <summary>Distance moved by a scroll of 1 (one screen of the 1024-pixel UI).</summary>
	public float scrollDistance = 1024f;

	/// <summary>Moves the camera at once: a negative delta moves it up.</summary>
	public void Scroll(float delta)
	{
		if (!enabled) return;
		Vector3 p = transform.localPosition;
		p.y -= delta * scrollDistance;
		transform.localPosition = p;
	}
}
