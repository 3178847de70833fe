/*
 * Plays the menu, battle, win and game-over clips through the attached AudioSource and keeps the
 * player's on/off choice in PlayerPrefs under "music". Awake restores that choice, and playClip
 * starts a clip only while music is on.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	
	private const string MUSIC_ON = "on";
	private const string MUSIC_OFF = "off";
	
	public AudioClip menu;
	public AudioClip battle;
	public AudioClip win;
	public AudioClip gameover;
	private bool musicOn = true;
	private string musicStatusLabel = MUSIC_ON;

	public bool musicOnVal{
		get{ return musicOn;}
		set{ musicOn = value;}
	}
	
	public string musicStatusLabelVal{
		get{ return musicStatusLabel; }
	}
	
	public void Awake(){		
		// With no saved key, the default of on stays; any stored value other than "on" turns music
		// off.
		if(PlayerPrefs.HasKey("music")){
			if (PlayerPrefs.GetString("music") == MUSIC_ON)
			{
				musicStatusLabel = MUSIC_ON;
				musicOn = true;
			}
			else{
				musicStatusLabel = MUSIC_OFF;
				musicOn = false;
			}			
		}
	}
	
	public void playClip(AudioClip activeClip){
		if(activeClip.name != "Battle"){
			audio.volume = 0.1f;
		}
		else{
			audio.volume = 0.1f;
		}
		
		// When music is off, the current clip is neither replaced nor played.
		if(musicOn){
			audio.clip = activeClip;
			audio.Play();
		}
	}
	
	public void stopPlay(){
		audio.Stop();
	}
	
	/// <summary>
	/// Does not stop the clip that is already playing; stopPlay does that.
	/// </summary>
	public void disableMusic(){
		PlayerPrefs.SetString("music", MUSIC_OFF);
		musicOn = false;
		musicStatusLabel = MUSIC_OFF;
	}
	
	public void enableMusic(){
		PlayerPrefs.SetString("music", MUSIC_ON);
		musicOn = true;
		musicStatusLabel = MUSIC_ON;
	}
}
