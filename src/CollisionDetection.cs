/*
 * Handles what a fired bean hits. On touching an object named "Beans" it plays a sound, drops its
 * trail and rigidbody, and joins the nearest bean through BeanController. Each wall hit is
 * counted, and the sixth turns it into a falling bean. For beanTag 9 the trigger path clears beans
 * until clearNumber runs out, or ends at once on a tag-0 bean or a wall.
 */
using UnityEngine;
using System.Collections;

public class CollisionDetection : MonoBehaviour {
	private GameObject detectionGameObject;
	private GameController gameController;
	private BeanController beanController;
	/// <summary>
	/// This is the same ArrayList object as gameController.beansArray, so Add and Remove here
	/// change the controller's list.
	/// </summary>
	ArrayList allOfBeans;
	int clickWall;
	/// <summary>
	/// Set only for beanTag 9, for example 5 + 3 * 2 = 11 clears at props_clearGrade 2. For any
	/// other tag it stays 0, so the clearing branch in OnTriggerEnter never runs.
	/// </summary>
	int clearNumber;
	public AudioClip touch_bean_clip;
	public AudioClip touch_king_clip;
	public AudioClip beans_destoryed_clip;
	void Start () {
		gameController = GameObject.Find("tk2dCamera").GetComponent<GameController>();
		allOfBeans = gameController.beansArray;
		beanController = gameObject.GetComponent<BeanController>();
		clickWall = 0;
		if(gameObject.GetComponent<BeanController>().beanTag == 9){
			clearNumber = 5 + 3 * PlayerPrefsController.Instance.props_clearGrade;
		}
	}

	void Update () {
	}

	void OnCollisionEnter(Collision temp_collision){
		if(temp_collision.gameObject.name == "Beans"){
			EffectMusicController.Instance.Play(touch_bean_clip);
			// FindChild returns null when there is no child of that name, so the lookup is checked
			// before use.
			if(gameObject.transform.FindChild("Trail_Renderer") != null){
				GameObject t_gameObj = gameObject.transform.FindChild("Trail_Renderer").gameObject;
				if(t_gameObj != null){
					Destroy(t_gameObj);
				}
			}
			Destroy(gameObject.rigidbody);
			DetectionDistance();
		}else if(temp_collision.gameObject.name == "Wall"){
			EffectMusicController.Instance.Play(touch_bean_clip);
			clickWall = clickWall+1;
			// Only the sixth hit acts, and later hits never arrive because this component is
			// destroyed below.
			if(clickWall == 6){
				// The bean is moved to z 190 and Z is frozen, so it falls in that plane under the
				// added BeanGrivaty and CrashController.
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 190);
				gameObject.rigidbody.velocity = new Vector3(0, 0, 0);
				gameObject.collider.material = null;
				gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
				gameObject.rigidbody.mass = 1.0f;
				gameObject.rigidbody.angularDrag = 0.8f;
				gameObject.rigidbody.drag = 0.2f;
				gameObject.AddComponent<BeanGrivaty>();
				gameObject.AddComponent<CrashController>();
				gameObject.GetComponent<BeanController>().StartCoroutine("Remove");
				gameController.PrepareToPositive();
				Destroy(gameObject.GetComponent<CollisionDetection>());
			}
		}
	}

	void OnTriggerEnter(Collider other){
		// Each tagged bean touched while the count is positive is passed to CreateClear. When the
		// count reaches zero, DestoryClearBean runs once.
		if(other.tag == "bean" && other.gameObject.GetComponent<BeanController>().beanTag != 0 && clearNumber>0){
			EffectMusicController.Instance.Play(beans_destoryed_clip);
			gameController.CreateClear(other.gameObject);
			clearNumber--;
			if(clearNumber == 0){
				EffectMusicController.Instance.Play(beans_destoryed_clip);
				gameController.DestoryClearBean();
			}
		}
		if(other.tag == "bean" && other.gameObject.GetComponent<BeanController>().beanTag == 0){
			EffectMusicController.Instance.Play(touch_king_clip);
			gameController.DestoryClearBean();
		}
		if(other.tag == "wall"){
			EffectMusicController.Instance.Play(beans_destoryed_clip);
			gameController.DestoryClearBean();
		}
	}

	/// <summary>
	/// A linear scan keeps the smallest 2D distance, and on ties the earlier index wins. With an
	/// empty list t_index stays 0, which after the Add refers to this bean itself.
	/// </summary>
	private void DetectionDistance(){
		float t_min = 0;
		int t_index = 0;
		for(int i = 0;i < allOfBeans.Count;i++){
			GameObject obj = (GameObject)allOfBeans[i];
			float distance_temp = Vector2.Distance(obj.transform.position,gameObject.transform.position);
			if(i == 0){
				t_min = distance_temp;
				t_index = i;
			}else{
				if(distance_temp < t_min){
					t_min = distance_temp;
					t_index = i;
				}
			}
		}

		// Add appends at the end, so t_index still points to the nearest bean found above.
		allOfBeans.Add(gameObject);
		GameObject t_gameObject = (GameObject)allOfBeans[t_index];
		// A tag-7 bean takes the nearest bean's tag. If that bean is tag 0, it leaves the list and
		// ends via DestoryClearBean without being placed.
		if(beanController.beanTag == 7){
			if(t_gameObject.GetComponent<BeanController>().beanTag == 0){
				allOfBeans.Remove(gameObject);
				gameController.DestoryClearBean();
				return ;
			}else{
				beanController.ChangeToSkill(t_gameObject.GetComponent<BeanController>().beanTag);
			}
		}

		beanController.FindLocationAndRelation(t_gameObject,allOfBeans);
		Destroy(gameObject.GetComponent<CollisionDetection>());
	}
}
