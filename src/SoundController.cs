/*
 * Sound player reached through a static instance. Callers choose a clip by SingleType through
 * PlaySingle; most clips play on one shared AudioSource, and the figure-put clip plays on its own
 * source. SoundSwitch toggles global volume between 1 and 0 and saves it under the same
 * AudioVolume key that UpdateSoundSwitchButton reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {

	public static SoundController instance;

	public enum SingleType {
		EXPLOSION     = 0,
		MENU_CLICK    = 1,
		GAMEOVER      = 2,
		FIGURE_PUT    = 3,
		FIGURE_TAKE   = 4,
		ROTATE        = 5,
		SHOW_LAMP     = 6,
		FIREWORK      = 7,
		LINE_EXPL     = 8
	}

	public AudioSource source;
	public AudioSource source_putin;
	public List <AudioClip> list_explosion_clips;
	public AudioClip figure_put_clip;
	public AudioClip figure_take_clip;
	public AudioClip gameover_clip;
	public AudioClip menu_clip;
	public AudioClip rotate_clip;
	public AudioClip line_expl_clip;
	public AudioClip show_lamp, firework;


	public static SoundController GetInstance(){
		return instance;
	}

	private void Awake(){
		// The last SoundController to wake replaces any earlier one, and GetInstance returns null
		// before any Awake.
		instance = this;
	}

	public void PlaySingle (SingleType _type){
		switch (_type) {

		case SingleType.EXPLOSION:
			// With int arguments, Random.Range excludes its max, so the index covers 0..Count - 1;
			// an empty list makes the index out of range.
			source.PlayOneShot (list_explosion_clips [Random.Range (0, list_explosion_clips.Count)]);
			break;

		case SingleType.MENU_CLICK:
			source.PlayOneShot (menu_clip);
			break;

		case SingleType.GAMEOVER:
			source.PlayOneShot (gameover_clip);
			break;

		case SingleType.FIGURE_PUT:
			source_putin.PlayOneShot (figure_put_clip);
			break;

		case SingleType.FIGURE_TAKE:
			break;

		case SingleType.ROTATE:
			source.PlayOneShot (rotate_clip);
			break;

		case SingleType.SHOW_LAMP:
			source.PlayOneShot (show_lamp);
			break;

		case SingleType.FIREWORK:
			source.PlayOneShot (firework);
			break;

		case SingleType.LINE_EXPL:
			source.PlayOneShot (line_expl_clip);
			break;

		default:
			
			break;
		}
	}

	public void SoundSwitch(){
		// Any volume other than exactly 1, for example 0.5, is switched to 1.
		if (AudioListener.volume == 1) {
			AudioListener.volume = 0;
			PlayerPrefs.SetFloat ("AudioVolume", 0);
		} else {
			AudioListener.volume = 1;
			PlayerPrefs.SetFloat ("AudioVolume", 1);
		}
	}
}
