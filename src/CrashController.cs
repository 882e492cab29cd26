/*
 * Plays candy_fall_Clip, loaded from Resources in Awake, only on the first collision of its
 * object.
 */
using UnityEngine;

public class CrashController : MonoBehaviour {
	private bool isFirst =true;
	public AudioClip candy_fall_Clip;
	
	void Awake () {
		candy_fall_Clip = Resources.Load("candy_fall_Clip") as AudioClip;
	}
	
	void OnCollisionEnter(Collision temp_collision){
		if(isFirst){
			EffectMusicController.Instance.Play(candy_fall_Clip);
			isFirst = false;
		}
	}
	
	void Update () {
	
	}
}
