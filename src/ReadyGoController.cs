/*
 * Plays a two-step intro banner: the ready object eases to x = 320 while a sound plays, its sprite
 * then switches to "GO", and it eases to x = -320. Each step is chained through iTween completion
 * callbacks on this object, so the steps run strictly in order. After the second move, the
 * controller's own object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class ReadyGoController : MonoBehaviour
{
	public AudioClip readyGoClip;
	public GameObject readyObject;

	void Start ()
	{
		ReadyMoveAnimation ();
		
		EffectMusicController.Instance.Play (readyGoClip);
	}
	
	void ReadyMoveAnimation ()
	{
		// Only x changes. The current y and z are kept, so the banner slides horizontally from
		// wherever the scene placed it.
		Hashtable ht = new Hashtable (8);
		ht.Add ("easeType", iTween.EaseType.easeInOutBack);
		ht.Add ("time", 0.5f);
		ht.Add ("NamedValueColor", "_SpecColor");
		ht.Add ("delay", 0.0f);
		ht.Add ("lookType", "none");
		// iTween calls the completion method by name on the oncompletetarget object, so this
		// string must match the method name exactly.
		ht.Add ("oncomplete", "ChangeToGo");
		ht.Add ("oncompletetarget", this.gameObject);
		
		Vector3 toTarget = new Vector3 (320f, readyObject.transform.position.y, readyObject.transform.position.z);
		ht.Add ("position", toTarget);
		
		iTween.MoveTo (readyObject, ht);
		
	}
	
	void ChangeToGo ()
	{
		tk2dSprite readySprite = readyObject.GetComponent<tk2dSprite> ();
		// The sprite is swapped only after the first move finishes, so "GO" never appears before
		// the ready slide ends.
		readySprite.spriteId = readySprite.GetSpriteIdByName ("GO");
		
		GoMoveAnimation ();
	}
	
	void GoMoveAnimation ()
	{
		Hashtable ht = new Hashtable (8);
		ht.Add ("easeType", iTween.EaseType.easeInOutBack);
		ht.Add ("time", 0.8f);
		ht.Add ("NamedValueColor", "_SpecColor");
		ht.Add ("delay", 0.0f);
		ht.Add ("lookType", "none");
		// The callback name must match the method below letter for letter, including its spelling.
		ht.Add ("oncomplete", "DestorySelf");
		ht.Add ("oncompletetarget", this.gameObject);
		
		Vector3 toTarget = new Vector3 (-320f, readyObject.transform.position.y, readyObject.transform.position.z);
		ht.Add ("position", toTarget);
		
		iTween.MoveTo (readyObject, ht);
		
	}
	
	void DestorySelf ()
	{
		GameObject.Destroy (this.gameObject);
	}
}
