/*
 * Keeps three audio sources and an on/off icon pair in step with the saved "MusicInGame" flag,
 * where 1 means sound is on. Start sets the static instance, stores 1 if the flag is absent, and
 * shows icons and mute state to match it. SoundButton then flips the icons, mute state and flag
 * together. PlayMusic and PlaySound send clips to the music and effects sources.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance = null;
	public AudioClip hitBall;
	public AudioClip hitTarget;
	public AudioClip hitGoal;
	public AudioClip hitBar;
	public AudioClip stadium;
	public AudioClip whistle;
	public AudioClip stadiumBG;

	public AudioSource soundSource;
	public AudioSource musicSource;
	public AudioSource stadiumSource;
	public GameObject on;
	public GameObject off;

	// Use this for initialization
	public void Start () {
		instance = this;
		if (!PlayerPrefs.HasKey ("MusicInGame")) {
			PlayerPrefs.SetInt("MusicInGame",1);	
		}
		if(PlayerPrefs.GetInt("MusicInGame") == 1){
			on.SetActive (true);
			off.SetActive (false);
			musicSource.mute = false;
			soundSource.mute = false;
			stadiumSource.mute = false;
		}else{
			on.SetActive (false);
			off.SetActive (true);
			musicSource.mute = true;
			soundSource.mute = true;
			stadiumSource.mute = true;
		}
	}

	public void StopMusicGame(){
		musicSource.mute = true;
		soundSource.mute = true;
		stadiumSource.mute = true;
		// Only the music source is stopped; the effects and stadium sources are muted but keep
		// playing.
		musicSource.Stop ();
	}
	public void PlayMusic(AudioClip a,bool isLooping){
		if(musicSource!= null && musicSource.clip != null)
			musicSource.Stop ();
		musicSource.clip = a;
		musicSource.loop = isLooping;
		musicSource.Play ();
	}

	public void PlaySound(AudioClip audioClip)
	{
		if(soundSource != null)
			soundSource.Stop ();
		soundSource.PlayOneShot (audioClip);
	}
	/// <summary>
	/// Turns sound off or back on: the icons, the saved flag and the three sources follow.
	/// </summary>
	public void SoundButton(){
		// The on icon's active state, not the saved flag, decides which way this toggle goes.
		if (on.activeSelf) {
			StopMusicGame();
			on.SetActive (false);
			off.SetActive (true);
			PlayerPrefs.SetInt("MusicInGame",0);
		} else {
			on.SetActive (true);
			off.SetActive (false);
			// Unmuting does not restart music that StopMusicGame stopped; a later PlayMusic call
			// is needed.
			musicSource.mute = false;
			soundSource.mute = false;
			stadiumSource.mute = false;
			PlayerPrefs.SetInt("MusicInGame",1);
		}
	}
}
