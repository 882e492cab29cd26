/*
 * Tints the arrow's sprite from a colour index and switches its renderer on or off. Awake caches
 * the sprite and hides the arrow, so it stays invisible until Show is called.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

	private tk2dSprite gameSprite;	

	private void Awake () {
		gameSprite = gameObject.GetComponent<tk2dSprite>();
		Hide();
	}
	
	public void Show(int colorIndex) {
		switch (colorIndex) {
		case 1:
			gameSprite.color = Color.green;
			break;
		case 2:
			gameSprite.color = Color.cyan;
			break;
		case 3:
			gameSprite.color = Color.blue;
			break;
		case 4:
			gameSprite.color = Color.magenta;
			break;
		case 5:
			gameSprite.color = Color.red;
			break;
		case 6:
			gameSprite.color = Color.yellow;
			break;
		// Index 0, negative values and anything above 6 all fall through to white.
		default:
			gameSprite.color = Color.white;
			break;
		}

		gameObject.renderer.enabled = true;
	}

	public void Hide() {
		gameObject.renderer.enabled = false;
	}
}
