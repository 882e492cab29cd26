/*
 * Shows a row of hearts and removes them one at a time. ShowHeart reveals the first
 * showHeartNumber hearts and renames them "show". Each HideHeart call shrinks the highest-index
 * shown heart. Removing heart 0 sets isAddBean and calls AddBeans.
 */
using UnityEngine;

public class HeartController : MonoBehaviour {

	public int showHeartNumber;
	public bool isAddBean;
	public GameController gameController;
	public GameObject[] hearts = new GameObject[6];

	private void Start () {

	}
	private void Update () {

	}


	public void ShowHeart () {
		isAddBean = false;
		for (int i = 0; i < showHeartNumber; i++) {
			hearts[i].renderer.enabled = true;
			hearts[i].name = "show";
			hearts[i].transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public void HideHeart () {
		for (int i = hearts.Length - 1; i >= 0; i--) {
			if (hearts[i].name == "show") {
				iTween.ScaleTo(hearts[i], new Vector3(0, 0, 0), 0.8f);
				hearts[i].name = "hide";
				if (i == 0) {
					isAddBean = true;
					gameController.AddBeans();
				}
				break;
			}
		}
	}
}
