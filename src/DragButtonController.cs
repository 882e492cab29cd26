/*
 * Turns the arrow toward the pointer while it is pressed or dragged above the arrow. On release
 * above the arrow, it raises the static shootBean event with that point, but only when
 * GameController reports ShootStat.able.
 */
using UnityEngine;

public class DragButtonController : MonoBehaviour {
	public delegate void ShootBean(Vector3 touch_position);
	public static event ShootBean shootBean;
	private GameController gameController;
	public GameObject arrowObject;
	
	void Awake () {
		gameController = GameObject.Find("tk2dCamera").GetComponent<GameController>();
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnMouseDown(){  
		ChangeArrowRotation( Camera.main.ScreenToWorldPoint(Input.mousePosition));
	}

	void OnMouseDrag(){
		ChangeArrowRotation( Camera.main.ScreenToWorldPoint(Input.mousePosition));
	}

	void OnMouseUp(){  
		// A release below the arrow fires nothing, matching the aiming rule.
		if(Camera.main.ScreenToWorldPoint(Input.mousePosition).y < arrowObject.transform.position.y){
			return;
		}
		if(gameController.shootStat == ShootStat.able){
				Debug.Log("shootBean  ++++");
				DragButtonController.shootBean(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
	}

	private void ChangeArrowRotation(Vector3 temp_position){
		if(temp_position.y < arrowObject.transform.position.y){
			return;
		}
		// The angle is measured from vertical as atan(|dx| / |dy|). For example, dx 1 and dy 1
		// give atan(1) = 0.785 rad, which is 45 degrees.
		float tanTemp = Mathf.Abs(temp_position.x - arrowObject.transform.position.x) / Mathf.Abs(temp_position.y - arrowObject.transform.position.y);
		float angeltemp = Mathf.Atan(tanTemp);
		float rotationAngle = 180*angeltemp/Mathf.PI;
		// A pointer to the right of the arrow gives a negative Z angle, which turns it clockwise.
		// One to the left gives a positive angle.
		if(temp_position.x >= arrowObject.transform.position.x){
			arrowObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,-rotationAngle));
		}else{
			arrowObject.transform.rotation = Quaternion.Euler(new Vector3(0,0,rotationAngle));
		}
	}
}
