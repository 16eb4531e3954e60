// Replacement of the NGUI 3 plug-in: UIEventListener, a per-object click delegate (the host fires onClick).
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	/// <summary>Called with this object when it is clicked.</summary>
	public VoidDelegate onClick;

	/// <summary>The listener on this object, added when missing.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
