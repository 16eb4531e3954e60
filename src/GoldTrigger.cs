/*
 * Coin pickup that spins every frame. It removes itself after Config.goldDestoryDuration seconds
 * counted outside pauses, crashes and save-me. When it touches the moto, it adds to the persisted
 * gold counters and Config.GoldByPlaying.
 */
using UnityEngine;

public class GoldTrigger : MonoBehaviour {	

	public static int goldCount = 0;
	private float destoryTime;
	private Vector3 oriPosition;

	// Use this for initialization
	void Start () {
		oriPosition = transform.position;
		transform.position.Scale (new Vector3 (0.8f, 0.8f, 0.8f));
		if (!Config.isCameraHorizontal){
			transform.rotation = Quaternion.Euler (new Vector3 (transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 130.0f));
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (new Vector3(100.0f * Time.deltaTime, 0, 0));
		if (Config.isPlayPaused){
			return;
		}
		// destoryTime starts at 0, so the first unpaused frame stamps the current time. Crash or
		// save-me keeps re-stamping it, so the countdown restarts once they end.
		if (destoryTime < 0.1f) {
			destoryTime = Time.time;
		} else if (Config.isCrash  || Config.isSaveMe){
			destoryTime = Time.time;
		} else if (Time.time - destoryTime > Config.goldDestoryDuration){ 		
			gameObject.renderer.enabled = false;
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == GameObjectTagName.MotorAI.ToString()) {
			BgSoundSys.audio_mode=1;
			if (PlayerGameStatusSys.HasKey(GameDataKey.gainGold.ToString())){
				PlayerGameStatusSys.SetInt(GameDataKey.gainGold.ToString(), PlayerGameStatusSys.GetInt(GameDataKey.gainGold.ToString()) + 1);
			} else {
				PlayerGameStatusSys.SetInt(GameDataKey.gainGold.ToString(), 1);
			}
			int goldByCollect =  PlayerGameStatusSys.GetInt (GameDataKey.GoldByCollect.ToString(), 0);
			goldByCollect++;
			// Objects named biggold add 4 extra on top of the usual 1. Example: GoldByCollect 10
			// becomes 15, and GoldByPlaying also rises by 5.
			if (transform.name.StartsWith("biggold")) {
				goldByCollect = goldByCollect + 4;
				Config.GoldByPlaying = Config.GoldByPlaying + 4;
			}
			PlayerGameStatusSys.SetInt (GameDataKey.GoldByCollect.ToString (), goldByCollect);
			Config.GoldByPlaying++;
			gameObject.renderer.enabled = false;
			Destroy (gameObject);
		} else {
			// Any trigger other than the moto resets the background sound mode to 0.
			BgSoundSys.audio_mode=0;
		}
	}
}
