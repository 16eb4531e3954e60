/*
 * Settings page that, when first awakened, loads four stored preferences into Config and shows
 * them through button sprites, then toggles them on button presses. UIActive dispatches on the
 * pressed button's name, reads the button's current sprite as the current state, writes the new
 * value to Config and PlayerGameStatusSys, and flushes. While the page is enabled,
 * Config.isSetting is true and the back key closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingPage : UIPageBase
{
	private GameObject L;
	private GameObject R;
	private GameObject Sound;
	private GameObject Tremor;
	private GameObject FocalDistance;
	
	private static Dictionary<string,int> bt;
	
	void Awake ()
	{
		L = transform.FindChild ("Control/L").gameObject;
		R = transform.FindChild ("Control/R").gameObject;
		Sound = transform.FindChild ("Other/Sound").gameObject;
		Tremor = transform.FindChild ("Other/Tremor").gameObject;
		FocalDistance = transform.FindChild ("Other/FocalDistance").gameObject;
		LoadSetting ();
	}

	private void OnEnable ()
	{
		Config.isSetting = true;
		hookBackKey ();
	}

	private void OnDisable ()
	{
		Config.isSetting = false;
		unhookBackKey ();
	}

	protected override bool OnBack ()
	{
		gameObject.SetActive (false);
		return true;
	}

	/// <summary>
	/// The sprite name is the only per-toggle state read here, so sprite and Config must stay in
	/// step; LoadSetting sets both together.
	/// </summary>
	private void UIActive (GameObject button)
	{
		
		switch (button.name) {
		case "FocalDistance":
			// The overlook sprite means isCameraHorizontal is false, so a press switches it to
			// true and to the head sprite, and the next press switches back.
			if (button.GetComponent<UISprite> ().spriteName == "pause_btn_perspective_overlook") {
				Config.isCameraHorizontal = true;
				SetSpritePicture (button, "pause_btn_perspective_head");
			} else {
				Config.isCameraHorizontal = false;
				SetSpritePicture (button, "pause_btn_perspective_overlook");
			}
			
			PlayerGameStatusSys.SetBool (GameDataKey.CameraHorizontal.ToString (), Config.isCameraHorizontal);
			break;
		case "Sound":
			if (button.GetComponent<UISprite> ().spriteName == "pause_btn_sound_off") {
				Config.isPlaySound = true;
				SetSpritePicture (button, "pause_btn_sound_on");
			} else {
				Config.isPlaySound = false;
				SetSpritePicture (button, "pause_btn_sound_off");
			}
			
			PlayerGameStatusSys.SetBool (GameDataKey.IsPlaySound.ToString (), Config.isPlaySound);
			break;
		case "Tremor":
			if (button.GetComponent<UISprite> ().spriteName == "pause_btn_shock_off") {
				Config.isShake = true;
				SetSpritePicture (button, "pause_btn_shock_on");
			} else {
				Config.isShake = false;
				SetSpritePicture (button, "pause_btn_shock_off");
			}
			
			PlayerGameStatusSys.SetBool (GameDataKey.IsShake.ToString (), Config.isShake);
			break;
		case "L":
			// L and R act as a pair where only one is on: pressing the side already on changes
			// nothing, otherwise that side turns on and the other side's sprite turns off.
			if (button.GetComponent<UISprite> ().spriteName != "setting_btn_left_on") {
				Config.isLeftHandMode = true;
				PlayerGameStatusSys.SetBool (GameDataKey.LeftHandMode.ToString (), Config.isLeftHandMode);
				SetSpritePicture (button, "setting_btn_left_on");
				SetSpritePicture (R.gameObject, "setting_btn_right_off");
			}
			break;
		case "R":
			if (button.GetComponent<UISprite> ().spriteName != "setting_btn_right_on") {
				Config.isLeftHandMode = false;
				PlayerGameStatusSys.SetBool (GameDataKey.LeftHandMode.ToString (), Config.isLeftHandMode);
				SetSpritePicture (button, "setting_btn_right_on");
				SetSpritePicture (L.gameObject, "setting_btn_left_off");
			}
			break;
		case "CloseButton":
			gameObject.SetActive (false);
			break;
		}
		// Flush runs after every case, including CloseButton and any name not listed.
		PlayerGameStatusSys.Flush ();
	}

	/// <summary>
	/// Setting UIButton.normalSprite as well keeps the button from restoring the old sprite when
	/// hover or press ends; a null object is skipped.
	/// </summary>
	private void SetSpritePicture (GameObject obj, string name)
	{
		if (obj != null) {
			obj.GetComponent<UISprite> ().spriteName = name;
			obj.GetComponent<UIButton> ().normalSprite = name;
		}
	}

	/// <summary>
	/// Defaults when nothing is stored: right-hand mode, sound on, shake on and the overlook
	/// camera. It runs from Awake, once per object, not on each enable.
	/// </summary>
	private void LoadSetting ()
	{
		Config.isLeftHandMode = PlayerGameStatusSys.GetBool (GameDataKey.LeftHandMode.ToString (), false);
		Config.isPlaySound = PlayerGameStatusSys.GetBool (GameDataKey.IsPlaySound.ToString (), true);
		Config.isShake = PlayerGameStatusSys.GetBool (GameDataKey.IsShake.ToString (), true);
		Config.isCameraHorizontal = PlayerGameStatusSys.GetBool (GameDataKey.CameraHorizontal.ToString (), false);
		
		if (Config.isLeftHandMode) {
			SetSpritePicture (L, "setting_btn_left_on");
			SetSpritePicture (R, "setting_btn_right_off");
		} else {
			SetSpritePicture (R, "setting_btn_right_on");
			SetSpritePicture (L, "setting_btn_left_off");
		}
		
		if (Config.isPlaySound) {
			SetSpritePicture (Sound, "pause_btn_sound_on");
		} else {
			SetSpritePicture (Sound, "pause_btn_sound_off");
		}
		
		if (Config.isShake) {
			SetSpritePicture (Tremor, "pause_btn_shock_on");
		} else {
			SetSpritePicture (Tremor, "pause_btn_shock_off");
		}
		
		if (Config.isCameraHorizontal) {
			SetSpritePicture (FocalDistance, "pause_btn_perspective_head");
		} else {
			SetSpritePicture (FocalDistance, "pause_btn_perspective_overlook");
		}
	}
}
