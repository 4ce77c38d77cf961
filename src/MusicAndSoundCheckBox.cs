/*
 * A toggle for one boolean setting (type) that draws its on/off sprites from the saved value,
 * which loads as true if missing. A press flips and saves the value: IsMusicAndSoundEnabled mutes
 * layers 0 and 1 and sets the NGUI sound volume, and IsMusic mutes layer 2.
 */
using UnityEngine;

public class MusicAndSoundCheckBox : MonoBehaviour {

	public GameSettings.SettingsBool type;
	
	public UISprite iconTextureDefault;
	public UISprite iconTextureClick;

	public UISprite chechOff;
	public UISprite chechOffClick;

	public UISprite chechOn;
	public UISprite chechOnClick;
	
	bool value;
	void Init(){
		value = GameSettings.LoadBool(type,true);
		chechOn.enabled   = value;
		chechOff.enabled  =!value;
		chechOffClick.enabled = false;
		chechOnClick.enabled = false;
		iconTextureDefault.enabled =true;
		iconTextureClick.enabled = false;

	}
	/// <summary>
	/// Pressed look: chechOffClick shows when the saved value is true, and chechOnClick when it is
	/// false.
	/// </summary>
	void ClickAnimaionEnd(){
		value = GameSettings.LoadBool(type,true);
		chechOn.enabled   = false;
		chechOff.enabled  = false;
		chechOffClick.enabled = value;
		chechOnClick.enabled = !value;
		iconTextureDefault.enabled =false;
		iconTextureClick.enabled = true;
	}
	void ClickAnimaion(){
		value = GameSettings.LoadBool(type,true);
		chechOn.enabled   =value;
		chechOff.enabled  =!value;
		chechOffClick.enabled = false;
		chechOnClick.enabled = false;
		iconTextureDefault.enabled =true;
		iconTextureClick.enabled = false;
	}

	void Awake(){
		Init ();
	}
	
	void OnEnable(){
		Init();
	}

	/// <summary>
	/// Each press event first restores the normal look. Only the down event toggles and then
	/// switches to the pressed look, so release shows the normal sprites again.
	/// </summary>
	void OnPress(bool isDown){

		ClickAnimaion ();
		if(isDown)//on
		{
			value = !value;
			GameSettings.Save(type, value);
			if(type == GameSettings.SettingsBool.IsMusicAndSoundEnabled){
				SoundManager.Instance.MuteLayer(0, !value);
				SoundManager.Instance.MuteLayer(1, !value);
				NGUITools.soundVolume = value ? 1 : 0;
			}
			if(type == GameSettings.SettingsBool.IsMusic){
				SoundManager.Instance.MuteLayer(2, !value);
			}
			AudioStateChange();
		}
	}
	
	void AudioStateChange() {
		ClickAnimaionEnd ();
	}
}
