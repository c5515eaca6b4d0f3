/*
 * Restores the saved volume in Awake, defaulting to 1, and keeps the button sprite in step with
 * it. Switch toggles between 1 and 0, then saves the new value under AudioVolume.
 */
using UnityEngine;

public class UpdateSoundSwitchButton : MonoBehaviour {

	public SpriteRenderer spr;
	public Sprite SoundON;
	public Sprite SoundOFF;

	private void Awake(){
		AudioListener.volume = PlayerPrefs.GetFloat ("AudioVolume", 1f);
		UpdateButton ();
	}

	public void UpdateButton(){
		if (AudioListener.volume == 1f) {
			spr.sprite = SoundON;
		} else {
			spr.sprite = SoundOFF;
		}
	}

	public void Switch(){
		if (AudioListener.volume == 1f) {
			AudioListener.volume = 0f;
		} else {
			AudioListener.volume = 1f;
		}
		PlayerPrefs.SetFloat ("AudioVolume", AudioListener.volume);
		UpdateButton ();
	}
}
