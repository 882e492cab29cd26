/*
 * A single sound-effect player. Instance finds the existing component or creates an
 * "AudioController" object. Awake keeps the first instance across scene loads and destroys later
 * duplicates. Setup gives it one AudioSource whose volume follows the saved setting. Play and
 * PlayButtonAudio move it to the main camera before calling PlayOneShot, so clips can overlap on
 * one source.
 */
using System;
using UnityEngine;

/// <summary>
/// Simple AudioController for playback of several SFX at the same time
/// </summary>
public class EffectMusicController : MonoBehaviour
{
	private static EffectMusicController instance;
	private GameObject cameraTemp;
	private AudioSource audioSrc;
	private AudioClip buttonAudioClip;
	/// <summary>
	/// AddComponent runs Awake before the assignment, so Awake already sets instance and calls
	/// Setup.
	/// </summary>
	public static EffectMusicController Instance {
		get {
			if (instance == null) {
				instance = UnityEngine.Object.FindObjectOfType (typeof(EffectMusicController)) as EffectMusicController;
				if (instance == null) {
					instance = new GameObject ("AudioController").AddComponent <EffectMusicController> ();
				}
			}
			return instance;
		}
	}

	void Awake ()
	{
		Debug.Log("awake+++++++");
		cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		if (instance == null) {
			instance = this;
			UnityEngine.Object.DontDestroyOnLoad (this.gameObject);
      // Only the instance that becomes the singleton loads the button clip.
      buttonAudioClip = (AudioClip)Resources.Load("button_click");
		} else {
			if (instance != this) {
				UnityEngine.Object.Destroy (this.gameObject);
				return;
			}
		}

		Setup ();
	}
   
    void Setup ()
    {
        if (audioSrc == null) {
            audioSrc = this.gameObject.GetComponent<AudioSource> ();
        }

        // The volume is applied only when the source is newly added. A source that already exists
        // keeps its volume until CheckSoundEffectState is called.
        if (audioSrc == null) {
            audioSrc = this.gameObject.AddComponent<AudioSource> ();
            audioSrc.playOnAwake = false;

			CheckSoundEffectState();
        }
    }
	
	public void Play (AudioClip clip)
	{
		if(cameraTemp == null){
			Debug.Log("null");
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}
		this.gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot (clip);
	}
	
/// <summary>
/// Stop this audioSourece playing clip
/// </summary>
	public void Stop ()
	{
		audioSrc.Stop ();
	}

  public void PlayButtonAudio(){
		if(cameraTemp == null){
			Debug.Log("null");
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}
		this.gameObject.transform.position = cameraTemp.transform.position;
    audioSrc.PlayOneShot(buttonAudioClip);
  }

	public void CheckSoundEffectState(){
		if(PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn){
			// 0.8 when sound effects are on, 0 when they are off.
			audioSrc.volume = 0.8f;
		}else{
			audioSrc.volume = 0;
		}
	}
}
