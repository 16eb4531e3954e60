using UnityEngine;

/// <summary>
/// Destroys its own GameObject destoryTime seconds after Start.
/// </summary>
public class Destory : MonoBehaviour {
	public float destoryTime=0.65f;
	// Use this for initialization
	void Start () {

		// The delay is read once in Start; changing destoryTime later has no effect.
		Destroy (gameObject, destoryTime);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
