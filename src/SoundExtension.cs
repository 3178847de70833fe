/*
 * Plays UI sound clips through one shared AudioSource, which is created on first use at 5% volume.
 */
using UnityEngine;

public static class SoundExtension {
	private static AudioSource audio;
	
	/// <summary>
	/// Returns the bool it was called on, so a condition such as a button press can be wrapped and
	/// still drive its if.
	/// </summary>
	public static bool Play(this bool value, AudioClip clip) {
		if(clip && value) {
			EnsureAudioExists();
			audio.PlayOneShot(clip);
		}
		return value;
	}
	
	public static void DestroyAudio() {
		if(audio) {
			Object.Destroy(audio.gameObject);
		}
	}
	
	public static void CreateAudio() {
		GameObject audioObject = new GameObject("GUISounds Audio Extension");
		audio = audioObject.AddComponent<AudioSource>();
		audio.volume = 0.05f;
	}
	
	private static void EnsureAudioExists() {
		if(!audio) {
			CreateAudio();
		}
	}
}
