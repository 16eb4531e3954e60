// Replacement of the NGUI 3 plug-in: UIPlaySound, a button sound (silent here).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	public void Play()
	{
	}
}
