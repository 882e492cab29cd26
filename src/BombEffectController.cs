/*
 * Plays a short burst effect. Two sprites spin in opposite directions each frame while iTween
 * scales them over 0.6 seconds and three fades run alongside. The whole object is destroyed after
 * 0.6 seconds.
 */
using UnityEngine;
using System.Collections;

public class BombEffectController : MonoBehaviour {

	public GameObject bombObject0;
	public GameObject bombObject1;

	// Use this for initialization
	void Start () {
		StartCoroutine(BombEffectAnimation());
	}

	private IEnumerator BombEffectAnimation () {
		iTween.ScaleTo(bombObject0, iTween.Hash("easetype", iTween.EaseType.linear, 
		                                      "scale", new Vector3(1f, 1f, 1f), 
		                                      "time", 0.6f)); 
		
		// bombObject1 grows to 7 in x and y while z stays at 1.
		iTween.ScaleTo(bombObject1, iTween.Hash("easetype", iTween.EaseType.linear, 
		                                      "scale", new Vector3(7f, 7f, 1f), 
		                                      "time", 0.6f)); 

		StartCoroutine(Hide(bombObject0));
		StartCoroutine(Hide(bombObject0.transform.GetChild(0).gameObject));
		StartCoroutine(Hide(bombObject1));

		// The wait matches the 0.6-second tweens and fades, so the object is destroyed as they
		// end.
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);
	}

	// Update is called once per frame
	void Update () {
		bombObject0.transform.Rotate(new Vector3(0, 0, 200 * Time.deltaTime));
		bombObject1.transform.Rotate(new Vector3(0, 0, -200 * Time.deltaTime));
	}

	/// <summary>
	/// Fades the sprite's alpha from 1 to 0 over 0.6 seconds, one step per frame. Each object
	/// passed in, including bombObject0's first child, needs a tk2dSprite.
	/// </summary>
	private IEnumerator Hide (GameObject tempObj) {
		float alpha = 0;
		float time = 0.6f;
		float beginTime = Time.time;
		// 当前的时间
		tk2dSprite sprite = tempObj.GetComponent<tk2dSprite>();
		Color startColor0 = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 1f);
		Color lastColor0 = new Color (sprite.color.r, sprite.color.g, sprite.color.b, alpha);
		int index = 0;
		while (true) {
			yield return 1;
			float yTime = Time.time - beginTime;
			if (yTime > time) {
				break;
			}
			// For example, 0.3 seconds in gives smoothval 0.5 and alpha 0.5.
			float smoothval = yTime / time;
			sprite.color = Color.Lerp (startColor0, lastColor0, smoothval);
			index ++;
		}
	}
}
