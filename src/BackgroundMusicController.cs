/*
 * Keeps a single music player alive across scene loads and sets its volume from the saved music
 * setting. The Instance getter finds or creates the object. Awake keeps the first copy and
 * destroys any later one. Setup gives the player a looping AudioSource. Play moves the player to
 * the main camera and starts the clip, or restarts playback only if a different clip is asked for.
 * The volume last applied is kept in volume for CheckBGMusciState.
 */
using UnityEngine;

public class BackgroundMusicController : MonoBehaviour {
	private static BackgroundMusicController instance;
	
	private AudioSource audioSrc;
	private float volume =0;
	
	public static BackgroundMusicController Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType (typeof(BackgroundMusicController)) as BackgroundMusicController;
				
				if (instance == null) {
					instance = new GameObject ("BackgroundMusicController").AddComponent<BackgroundMusicController> ();
				}
			}
			
			return instance;
		}
	}
	
	private void Awake () {
		Debug.Log ("awake+++++++");
		// The first copy to wake claims the static slot and survives scene loads. A later
		// duplicate destroys itself and returns before Setup.
		if (instance == null) {
			instance = this;
			
			DontDestroyOnLoad (gameObject);
		} else {
			if (instance != this) {
				Destroy (gameObject);

				return;
			}
		}
		
		Setup ();
	}
	
	private void Setup () {
		
		if (audioSrc == null) {
			audioSrc = gameObject.GetComponent<AudioSource> ();
		}
		
		// Only a newly added source gets the loop settings and a starting volume; an AudioSource
		// already on the object keeps its own.
		if (audioSrc == null) {
			audioSrc = gameObject.AddComponent<AudioSource> ();
			
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			
			CheckBGMusciState();
		}
	}
	
	public void Play (AudioClip clip) {
		if (!audio.isPlaying) {
			ChangePositionAndLoud();
			audioSrc.clip = clip;
			audioSrc.Play ();
		} else {
			ChangePositionAndLoud();
			if (audio.clip != clip) {
				audioSrc.Stop ();
				
				audioSrc.clip = clip;
				audioSrc.Play ();
			}
		}
	}
	
	public void ChangePositionAndLoud() {
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = mainCamera.transform.position;
		
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			
			if(Application.loadedLevelName == "GameScene") {
				audioSrc.volume = 0.4f;
			} else {
				audioSrc.volume = 0.8f;
			}
			volume = audioSrc.volume;
		}
	}
	
	public void ChangePosition() {
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		gameObject.transform.position = mainCamera.transform.position;
	}
	
	public void CheckBGMusciState() {
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn) {
			// volume stays 0 until ChangePositionAndLoud runs with music on, so the first check
			// falls back to 0.8. After a call made in GameScene it restores 0.4 instead.
			if(volume == 0) {
				audioSrc.volume = 0.8f;
			} else {
				audioSrc.volume = volume;
			}
		} else {
			audioSrc.volume = 0;
		}
	}
}
