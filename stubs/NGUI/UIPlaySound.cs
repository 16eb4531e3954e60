// Replacement of the NGUI 3 plug-in: UIPlaySound, a button sound (keeps its clip and counts plays).
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	int mPlayCount = 0;
	AudioClip mLastPlayed;

	/// <summary>How many times the sound has been played.</summary>
	public int playCount { get { return mPlayCount; } }

	/// <summary>The clip played last (null before the first play).</summary>
	public AudioClip lastPlayed { get { return mLastPlayed; } }

	void OnClick()
	{
		if (enabled) Play();
	}

	public void Play()
	{
		mPlayCount++;
		mLastPlayed = audioClip;
	}
}
