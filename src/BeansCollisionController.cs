/*
 * When this object collides with one named Wall, it reports failure to GameController, drops every
 * bean in the shared list with physics, then empties the list.
 */
using UnityEngine;

public class BeansCollisionController : MonoBehaviour {

	private GameController gameController;

	private void Awake () {
		gameController = GameObject.Find("tk2dCamera").GetComponent<GameController>();
	}
	
	private void OnCollisionEnter (Collision temp_collision) {
		if (temp_collision.gameObject.name == "Wall") {

			gameController.ShowFail();

			foreach (GameObject obj in gameController.beansArray) {
				BeanController controller = obj.GetComponent<BeanController>();
				controller.DropDown();
			}

			gameController.beansArray.Clear();
		}
	}
}
