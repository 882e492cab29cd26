/*
 * Runs one level of a bean-shooting board: it reads the current level's data, builds a cluster of
 * beans ring by ring around a center bean, marks some as stone or ice, and keeps a ready shot bean
 * plus a smaller preview bean. A drag event fires the ready bean with physics. The public methods
 * CheckAndDestroy, CreateBomb, CreateClear and AddBeans each resolve a result: they mark beans,
 * recompute which beans are still connected to the center in FindNoLink, and let RemoveBeans
 * explode matched beans and drop detached ones. beansArray is the board list shared by all of
 * these, shootStat gates shooting, and the fail, win and pause screens share one overlay that is
 * created lazily.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{

	/// <summary>
	/// Settings for the current level, looked up in StartGame. The circle, kind, stone, ice and
	/// add-bean values all come from here.
	/// </summary>
	private GameLevelData gameData;
	public GameObject beansObject;
	public GameObject shootBeanPosObj;
	public GameObject prepareShootPosObj;
	/// <summary>
	/// Bean waiting at shootBeanPosObj to be fired. StartShootBean does nothing while this is null.
	/// </summary>
	public GameObject newShootBean;
	/// <summary>
	/// Preview bean at prepareShootPosObj, shown at 0.7 scale. PrepareToPositive moves it into the
	/// shoot slot.
	/// </summary>
	public GameObject prepareShootBean;
	public tk2dUIItem pauseButton;
	/// <summary>
	/// Set to able only in CreateShootBean and PrepareToPositive, when a shot is ready. It is set
	/// back to disable at level start, on firing and on failure.
	/// </summary>
	public ShootStat shootStat;
	
	private ArrowController arrowController;
	
	private GameObject beanPrefab;
	
	private GameObject bombPrefab;
	private GameObject addScoreTextPrefab;
	private GameObject capionPrefab;
	private GameObject capionObject;
	private CapionController capionController;
	private PhysicMaterial springMaterial;

	/// <summary>
	/// Root of the board. FindNoLink starts its connectivity pass here.
	/// </summary>
	private GameObject centerBean;
	public GameObject iceFirePrefab;


	public GameObject rendererPrefab;
	/// <summary>
	/// All beans on the board. Several methods treat a count of 1 as an empty board and use index 0
	/// as the aim point.
	/// </summary>
	public ArrayList beansArray;

	public HeartController heartController;
	public BlackHoleController blackHoleController;
	public LevelDataController levelDataController;
	public BuyBeansController buyBeansController;

	public AudioClip bgMusic;
	public AudioClip touch_king_clip;
	public AudioClip touch_bean_clip;
	public AudioClip beans_destoryed_clip;
	public AudioClip beans_bomb_clip;
	public AudioClip beans_ice_clip;

	/// <summary>
	/// Cleared by ShowFail and ShowSuccess. Nothing here sets it back after Awake.
	/// </summary>
	public bool isGame;

	/// <summary>
	/// Loads the prefabs and the physic material from Resources and finds the arrow by its object
	/// name, so they exist before Start builds the board.
	/// </summary>
	void Awake ()
	{
		isGame = true;
		beanPrefab = Resources.Load ("BeanPrefab") as GameObject;
		bombPrefab = Resources.Load ("Fireworks") as GameObject;
		addScoreTextPrefab = Resources.Load ("AddScoreText") as GameObject;
		springMaterial = Resources.Load ("SpringPhysicMaterial") as PhysicMaterial;
		capionPrefab = Resources.Load ("CapionPrefab") as GameObject;
		arrowController = GameObject.Find ("ArrowSprite").GetComponent<ArrowController>();
	
	}

	void Start ()
	{
		StartGame ();
		BackgroundMusicController.Instance.Play (bgMusic);
	}

	/// <summary>
	/// The level data must be read first, because CreateBG and InitCreateBeans both use gameData.
	/// Shooting stays disabled until CreateShootBean enables it.
	/// </summary>
	void StartGame ()
	{
		UmengController.Instance.StartLevel (GameDataController.Instance.currentGameLevel);
		
		gameData = GameDataController.Instance.gameLevelData [GameDataController.Instance.currentGameLevel];
		CreateBG ();
		shootStat = ShootStat.disable;
		if (gameData.isAddBean) {
			heartController.showHeartNumber = gameData.addBeanCondition;
			heartController.ShowHeart ();
		}
		
		InitCreateBeans (); 
		
		//显示引导，在第一关的时候用
		if (GameDataController.Instance.currentGameLevel == 0 && PlayerPrefsController.Instance.level_Score [GameDataController.Instance.currentGameLevel] == 0) {
			// Reached only on level index 0 while that level's stored score is still 0.
			GameObject first_hint = Resources.Load ("FirstHintPrefab") as GameObject;
			Instantiate (first_hint, first_hint.transform.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Add-bean levels always get BGSprite2, whatever their index. Otherwise levels 0 to 19 get
	/// BGSprite0 and 20 onward get BGSprite1; for example, level 25 without add beans loads
	/// BGSprite1.
	/// </summary>
	void CreateBG ()
	{
		
		if (GameDataController.Instance.currentGameLevel < 20 && !gameData.isAddBean) {
			GameObject bgObject = Resources.Load ("BGSprite0") as GameObject;
			Instantiate (bgObject, bgObject.transform.position, Quaternion.identity);
		
		} else if (GameDataController.Instance.currentGameLevel >= 20 && !gameData.isAddBean) {
			GameObject bgObject = Resources.Load ("BGSprite1") as GameObject;
			Instantiate (bgObject, bgObject.transform.position, Quaternion.identity);
		
		} else if (gameData.isAddBean) {
			GameObject bgObject = Resources.Load ("BGSprite2") as GameObject;
			Instantiate (bgObject, bgObject.transform.position, Quaternion.identity);
		}
		
	}
	
	void Update ()
	{
		if (beansArray.Count > 0) {
			// Range(0, 50) returns 0 to 49 and only 10 triggers, so each frame has a 1 in 50
			// chance of changing one random bean's face.
			int changeFaceIndex = UnityEngine.Random.Range (0, 50);
			if (changeFaceIndex == 10) {
				int changeFaceBeanIndex = UnityEngine.Random.Range (0, beansArray.Count);
				GameObject changeFaceBean = (GameObject)beansArray [changeFaceBeanIndex];
				changeFaceBean.GetComponent<BeanController> ().ChangeFace ();
			}
		}
		// Escape loads GameLevelScene only on the WP8 player.
		if (Input.GetKeyDown (KeyCode.Escape) && Application.platform == RuntimePlatform.WP8Player) {
			Application.LoadLevel ("GameLevelScene");

		}
		
	}
	
	/// <summary>
	/// These subscriptions are paired with the ones in OnDisable, so a disabled controller receives
	/// no drag shots or pause clicks.
	/// </summary>
	void OnEnable ()
	{
		
		DragButtonController.shootBean += StartShootBean;
		pauseButton.OnClick += ShowPause;
		
	}
	
	void OnDisable ()
	{
		DragButtonController.shootBean -= StartShootBean;
		pauseButton.OnClick -= ShowPause;
	}
	
	/// <summary>
	/// Re-picks and applies the skin on every board bean and on both waiting beans, skipping a
	/// waiting slot that is empty.
	/// </summary>
	public void ChangeALLBeansSkin ()
	{
		foreach (GameObject bean in beansArray) {
			bean.GetComponent<BeanController> ().ChoiceSkin ();
			bean.GetComponent<BeanController> ().ChangeSkin ();
		}
		if (newShootBean != null) {
			newShootBean.GetComponent<BeanController> ().ChoiceSkin ();
			newShootBean.GetComponent<BeanController> ().ChangeSkin ();
		}
		if (prepareShootBean != null) {
			prepareShootBean.GetComponent<BeanController> ().ChoiceSkin ();
			prepareShootBean.GetComponent<BeanController> ().ChangeSkin ();
		}
		
	}
	
	/// <summary>
	/// Turns the waiting bean into a projectile. It spends one bean from the level count, adds a
	/// gravity-free rigidbody locked on z with the spring material, attaches CollisionDetection
	/// with its clips, and launches the bean toward the touch point.
	/// </summary>
	private void StartShootBean (Vector3 touch_position)
	{
		Debug.Log ("start shoot");
		if (newShootBean == null) {
			Debug.Log ("newshoot is null");
			return;
		}

		levelDataController.UseBean ();

		// A bean with tag 9 stays a trigger, so it raises trigger events instead of colliding
		// physically. All other beans collide.
		if (newShootBean.GetComponent<BeanController> ().beanTag == 9) {
			newShootBean.collider.isTrigger = true;
		} else {
			newShootBean.collider.isTrigger = false;
		}

		newShootBean.AddComponent<Rigidbody> ();
		newShootBean.rigidbody.useGravity = false;
		newShootBean.rigidbody.mass = 0.5f;
		
		newShootBean.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		newShootBean.rigidbody.freezeRotation = true;
		newShootBean.rigidbody.angularDrag = 0;
		newShootBean.collider.material = springMaterial;
		newShootBean.AddComponent<CollisionDetection> ();
		newShootBean.GetComponent<CollisionDetection> ().touch_bean_clip = touch_bean_clip;
		newShootBean.GetComponent<CollisionDetection> ().touch_king_clip = touch_king_clip;
		newShootBean.GetComponent<CollisionDetection> ().beans_destoryed_clip = beans_destoryed_clip;
		newShootBean.tag = "bean";

		// Zeroing z keeps the aim in the board plane. For a bean at (0,-300) and a touch at
		// (300,100), the difference (300,400) normalizes to (0.6,0.8). VelocityChange on the fresh
		// rigidbody then gives a speed of 1200 along that direction.
		touch_position = new Vector3 (touch_position.x, touch_position.y, 0);
		Vector3 temp_direction = touch_position - newShootBean.transform.position;
		
		temp_direction.Normalize ();
		
		newShootBean.rigidbody.AddForce (temp_direction * 1200f, ForceMode.VelocityChange);
		
		// The trail becomes a child placed 15 units below the bean, so it follows the shot.
		GameObject trail_object = Instantiate (rendererPrefab, rendererPrefab.transform.position, Quaternion.identity)as GameObject;
		trail_object.transform.parent = newShootBean.transform;
		trail_object.transform.localPosition = new Vector3 (0, -15, 0);
		trail_object.name = "Trail_Renderer";

		// Shooting stays off until a later PrepareToPositive turns it back on.
		shootStat = ShootStat.disable;
		arrowController.Hide ();
	}
	
	/// <summary>
	/// Rebuilds the board from scratch. It drops any waiting beans, starts a new beansArray, resets
	/// the cluster's rotation, and places the center bean at the cluster root before the rings are
	/// grown.
	/// </summary>
	public void InitCreateBeans ()
	{

		if (newShootBean != null) {
			Destroy (newShootBean);
		}
		if (prepareShootBean != null) {
			Destroy (prepareShootBean);
		}
		
		beansArray = new ArrayList ();
		beansObject.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		
		GameObject centerBeanObject = Instantiate (beanPrefab, beanPrefab.transform.position, Quaternion.identity)as GameObject;
		
		centerBeanObject.transform.parent = beansObject.transform;
		centerBeanObject.transform.position = beansObject.transform.position;
		centerBeanObject.GetComponent<BeanController> ().beansObject = beansObject;
		centerBeanObject.GetComponent<BeanController> ().CreateCenterBean (beansArray);
		
		centerBean = centerBeanObject;
		
		CreateAroudBeans ();
	}
	
	/// <summary>
	/// Runs one pass per circle. Pass i collects the beans named "Bean"+i and calls
	/// CreateAroundBean with i+1 on each, so circle = 3 runs passes 0, 1 and 2. Stone and ice are
	/// applied after that, then both waiting beans are made.
	/// </summary>
	private void CreateAroudBeans ()
	{

		if (newShootBean != null) {
			Destroy (newShootBean);
		}
		if (prepareShootBean != null) {
			Destroy (prepareShootBean);
		}


		Debug.Log ("create arround beans" + beansArray.Count);
		for (int i = 0; i < gameData.circle; i++) {
			
			// The matches are copied before any CreateAroundBean call, which is handed beansArray.
			// Changing an ArrayList while a foreach is running over it throws.
			ArrayList num_temp_arraylist = new ArrayList ();
			
			foreach (GameObject temp_list in beansArray) {
				if (temp_list.name == "Bean" + i) {
					num_temp_arraylist.Add (temp_list);
					
					
				}
			}
			
			
			foreach (GameObject bean in num_temp_arraylist) {
				bean.GetComponent<BeanController> ().CreateAroundBean (gameData.kind, i + 1, beansArray);
				
			}
						

		}

		AppendAttributeForBean ();
		
		CreateShootBean ();
		
		CreatePrepareBean ();
	}
	
	/// <summary>
	/// Stones are drawn from index 8 upward of a copy of the board, and each pick is removed so no
	/// bean is chosen twice. With 20 beans and 3 stones, the draws come from indexes 8 to 19, then
	/// 8 to 18, then 8 to 17. If 8 or fewer beans remain, that stone is logged as an error and
	/// skipped. Ice works the same way from index 1 upward.
	/// </summary>
	void AppendAttributeForBean ()
	{
		if (gameData.isAddStone) {
			ArrayList temp_aroundArray = new ArrayList ();
			for (int i = 0; i < beansArray.Count; i++) {
				temp_aroundArray.Add (beansArray [i]);
				
			}
			for (int i = 0; i < gameData.addStoneNumber; i++) {
				if (temp_aroundArray.Count > 8) {
					// The integer Random.Range excludes its upper bound, so temp_random is always
					// a valid index.
					int temp_random = Random.Range (8, temp_aroundArray.Count);
					GameObject temp_obj = (GameObject)temp_aroundArray [temp_random];
					temp_obj.GetComponent<BeanController> ().ChangeToStone ();
					temp_aroundArray.RemoveAt (temp_random);
				} else {
					Debug.LogError ("more the length of the array");
				}
			}
		}
		
		if (gameData.isAddIce) {
			
			ArrayList temp_aroundArray = new ArrayList (beansArray);
		
			for (int i = 0; i < gameData.addIceNumber; i++) {
				if (temp_aroundArray.Count > 1) {
					int temp_random = Random.Range (1, temp_aroundArray.Count);
					GameObject temp_obj = (GameObject)temp_aroundArray [temp_random];	
					// Rerolls until the pick has a tag from 1 to 6, so tag 0 and tags above 6 are
					// never turned to ice.
					while (temp_obj.GetComponent<BeanController> ().beanTag == 0
						|| temp_obj.GetComponent<BeanController> ().beanTag > 6) {
						temp_random = Random.Range (1, temp_aroundArray.Count);
						temp_obj = (GameObject)temp_aroundArray [temp_random];	
					}
					temp_obj.GetComponent<BeanController> ().ChangeToIce ();
					temp_aroundArray.RemoveAt (temp_random);
				
				} else {
					Debug.LogError ("more the length of the array");
				}
			}
		}
	
	}	
	
	/// <summary>
	/// Context-menu helpers turn the waiting shot into the skill bean with tag 7, 8 or 9.
	/// </summary>
	[ContextMenu("ChangeToChameleon")]
	public void ChangeToChameleon ()
	{
		newShootBean.GetComponent<BeanController> ().ChangeToSkill (7);
	}
	
	[ContextMenu("ChangeToBomb")]
	public void ChangeToBomb ()
	{
		newShootBean.GetComponent<BeanController> ().ChangeToSkill (8);
	}
	
	[ContextMenu("ChangeToClear")]
	public void ChangeToClear ()
	{
		newShootBean.GetComponent<BeanController> ().ChangeToSkill (9);
	}
	
	[ContextMenu("CreateShootBean")]
	public void CreateShootBean ()
	{

		// A count of 1 or less means only one bean or none is left, so no shot is made.
		if (beansArray.Count <= 1) {
			Debug.Log ("have no beans");
			return;
		}
		
		// The shot copies the tag of a random board bean with a tag from 1 to 6, so its tag is
		// always one still present on the board.
		int temp_random = Random.Range (0, beansArray.Count);
		GameObject temp_object = (GameObject)beansArray [temp_random];		
		while (temp_object.GetComponent<BeanController> ().beanTag == 0 
			|| temp_object.GetComponent<BeanController> ().beanTag > 6) {
			temp_random = Random.Range (0, beansArray.Count);
			temp_object = (GameObject)beansArray [temp_random];
		}
		
		int temp_tag = temp_object.GetComponent<BeanController> ().beanTag;

		newShootBean = Instantiate (beanPrefab, shootBeanPosObj.transform.position, Quaternion.identity)as GameObject;


		// The bean stays a trigger while it waits. StartShootBean sets the collider mode at
		// launch.
		newShootBean.collider.isTrigger = true;
		newShootBean.GetComponent<BeanController> ().CreateShootBean (temp_tag);
		newShootBean.GetComponent<BeanController> ().beansObject = beansObject;

		
		newShootBean.tag = "shootbean";
		shootStat = ShootStat.able;
		
		arrowController.Show(temp_tag);
		
	}
	
	/// <summary>
	/// Uses the same pick as CreateShootBean, but places the bean at the preview slot at 0.7 scale.
	/// It leaves shootStat and the arrow alone.
	/// </summary>
	public void CreatePrepareBean ()
	{
		if (beansArray.Count <= 1) {
			Debug.Log ("have no beans");
			return;
		}
		int temp_random = Random.Range (0, beansArray.Count);
		GameObject temp_object = (GameObject)beansArray [temp_random];
		while (temp_object.GetComponent<BeanController> ().beanTag == 0 
			|| temp_object.GetComponent<BeanController> ().beanTag > 6) {
			temp_random = Random.Range (0, beansArray.Count);
			temp_object = (GameObject)beansArray [temp_random];
		}
		int temp_tag = temp_object.GetComponent<BeanController> ().beanTag;

		prepareShootBean = Instantiate (beanPrefab, prepareShootPosObj.transform.position, Quaternion.identity)as GameObject;

		prepareShootBean.collider.isTrigger = true;
		prepareShootBean.transform.localScale = new Vector3 (0.7f, 0.7f, prepareShootBean.transform.localScale.z);
		prepareShootBean.GetComponent<BeanController> ().CreateShootBean (temp_tag);
		prepareShootBean.GetComponent<BeanController> ().beansObject = beansObject;
		prepareShootBean.tag = "shootbean";
	}
	
	/// <summary>
	/// Swaps the two waiting beans' positions and scales, then swaps the references, so the preview
	/// takes the shoot slot at full size. Both beans must exist.
	/// </summary>
	public void ExchangeShootBean ()
	{
		Vector3 temp_vector = newShootBean.transform.position;
		Vector3 temp_scale = newShootBean.transform.localScale;
		GameObject temp_obj = newShootBean;
		
		
		newShootBean.transform.position = prepareShootBean.transform.position;
		newShootBean.transform.localScale = prepareShootBean.transform.localScale;
		
		prepareShootBean.transform.position = temp_vector;
		prepareShootBean.transform.localScale = temp_scale;
		
		
		newShootBean = prepareShootBean;
		prepareShootBean = temp_obj;
	}
	
	/// <summary>
	/// Promotes the preview to the shoot slot at scale 1, enables shooting and makes a new preview.
	/// CheckNoBean runs first and has side effects on every call; a true result, or a missing
	/// preview, ends the method early.
	/// </summary>
	public void PrepareToPositive ()
	{
		
		if (CheckNoBean () || prepareShootBean == null) {
			return;
		}
		
		prepareShootBean.transform.localScale = new Vector3 (1, 1, prepareShootBean.transform.localScale.z);
		prepareShootBean.transform.position = shootBeanPosObj.transform.position;
		newShootBean = prepareShootBean;
		arrowController.Show (newShootBean.GetComponent<BeanController> ().beanTag);
		shootStat = ShootStat.able;
		CreatePrepareBean ();
	}
	
	/// <summary>
	/// Marks the given bean REMOVED and unlinks it. FindNoLink then marks beans cut off by its loss
	/// as NOLINKED, and RemoveBeans explodes the bean and drops those.
	/// </summary>
	public void CreateClear (GameObject temp)
	{
		ArrayList temp_arraylist = new ArrayList ();
		
		temp_arraylist.Add (temp);
		temp.GetComponent<BeanController> ().beanState = BeanState.REMOVED;
		temp.GetComponent<BeanController> ().RemoveRelation ();
		FindNoLink ();
		
		RemoveBeans (temp_arraylist, false);
	}
	
	/// <summary>
	/// Scores the spent shot as a removal with number 0, plays a blast at its position at z -2
	/// under the cluster, destroys it and promotes the preview.
	/// </summary>
	public void DestoryClearBean ()
	{
		
		AddScore (true, 0, newShootBean.transform.position);
		Vector3 temp_vector = new Vector3 (newShootBean.transform.position.x, newShootBean.transform.position.y, -2);
		GameObject bomb = Instantiate (bombPrefab, temp_vector, Quaternion.identity)as GameObject;
		bomb.transform.parent = beansObject.transform;
		Destroy (newShootBean);
		PrepareToPositive ();
	}
	
	/// <summary>
	/// The bomb grade from player prefs sets the reach: grade 1 adds direct neighbours, grade 2
	/// also their neighbours, grade 3 one step further. Null slots, tag 0 and duplicates are
	/// skipped, and any other grade keeps only the bomb bean. The loop below then drops tag 10,
	/// marks plain beans REMOVED and unlinks them, and moves ice beans to a separate list to be
	/// thawed instead of destroyed. Beans with any other attribute stay in the list with their
	/// state unchanged.
	/// </summary>
	public void CreateBomb (BeanController temp_con)
	{
		ArrayList temp_list = new ArrayList ();
		int bomb_grade = PlayerPrefsController.Instance.props_bombGrade;
	
		temp_list.Add (temp_con.gameObject);
		
		if (bomb_grade == 1) {
			foreach (GameObject temp_obj in temp_con.aroundObjectArray) {
				if (temp_obj != null) {
					if (temp_obj.GetComponent<BeanController> ().beanTag != 0
						&& !temp_list.Contains (temp_obj)) {
						temp_list.Add (temp_obj);
						
					}
				}
				
			}
			
		} else if (bomb_grade == 2) {
			foreach (GameObject temp_obj in temp_con.aroundObjectArray) {
				if (temp_obj != null) {
					if (temp_obj.GetComponent<BeanController> ().beanTag != 0
						&& !temp_list.Contains (temp_obj)) {
						temp_list.Add (temp_obj);
						BeanController temp_temp_con = temp_obj.GetComponent<BeanController> ();
						foreach (GameObject temp_temp_obj in temp_temp_con.aroundObjectArray) {
							if (temp_temp_obj != null) {
								if (temp_temp_obj.GetComponent<BeanController> ().beanTag != 0
									&& !temp_list.Contains (temp_temp_obj)) {
									temp_list.Add (temp_temp_obj);
								}
							}
						}
					}
				}
				
			}
		} else if (bomb_grade == 3) {
			foreach (GameObject temp_obj in temp_con.aroundObjectArray) {
				if (temp_obj != null) {
					if (temp_obj.GetComponent<BeanController> ().beanTag != 0
						&& !temp_list.Contains (temp_obj)) {
						temp_list.Add (temp_obj.gameObject);
						BeanController temp_temp_con = temp_obj.GetComponent<BeanController> ();
						foreach (GameObject temp_temp_obj in temp_temp_con.aroundObjectArray) {
							if (temp_temp_obj != null) {
								if (temp_temp_obj.GetComponent<BeanController> ().beanTag != 0
									&& !temp_list.Contains (temp_temp_obj)) {
									temp_list.Add (temp_temp_obj);
									BeanController temp_temp_temp_con = temp_temp_obj.GetComponent<BeanController> ();
									foreach (GameObject temp_temp_temp_obj in temp_temp_temp_con.aroundObjectArray) {
										if (temp_temp_temp_obj != null) {
											if (temp_temp_temp_obj.GetComponent<BeanController> ().beanTag != 0
												&& !temp_list.Contains (temp_temp_temp_obj)) {
												temp_list.Add (temp_temp_temp_obj);
	
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		ArrayList temp_iceBeanArray = new ArrayList ();
		
		for (int i = 0; i < temp_list.Count; i++) {
			GameObject temp_object1 = (GameObject)temp_list [i];
			BeanController temp_con1 = temp_object1.GetComponent<BeanController> ();
			if (temp_con1.beanTag == 10) {
				Debug.Log ("temp_con1.beanState" + temp_con1.beanState);
				// Removing an item shifts the later items down by one, so i-- rechecks the same
				// index. Dropping index 2 of 5 moves the old index 3 to index 2, which is checked
				// next.
				temp_list.Remove (temp_object1);
				i--;

			} else if (temp_con1.beanAttribute == BeanAttribute.NULL) {
				temp_con1.beanState = BeanState.REMOVED;
				temp_con1.RemoveRelation ();
			} else if (temp_con1.beanAttribute == BeanAttribute.ICE) {
				temp_con1.beanState = BeanState.LINKED;
				temp_iceBeanArray.Add (temp_object1);
			}
		}
		foreach (GameObject temp_obj in temp_iceBeanArray) {
			temp_list.Remove (temp_obj);
		}
		StartCoroutine (StartBomb (temp_list, temp_iceBeanArray, temp_con.gameObject));
	}
	
	/// <summary>
	/// Waits 0.2 s, plays the blast effect and sound, thaws each ice bean with its own effect, and
	/// recomputes links. It then removes the list with isBomb true, so every exploded bean scores
	/// with number 0. The preview is promoted only while more than one bean remains.
	/// </summary>
	IEnumerator StartBomb (ArrayList temp_list, ArrayList temp_iceBeanArray, GameObject temp_bombObj)
	{
		yield return new WaitForSeconds (0.2f);
		Instantiate (Resources.Load ("BombEffectPrefab"), temp_bombObj.transform.position, Quaternion.identity);
		EffectMusicController.Instance.Play (beans_bomb_clip);
		foreach (GameObject temp_bean in temp_iceBeanArray) {
			GameObject ice_fire_object = iceFirePrefab;
			Instantiate (ice_fire_object, new Vector3 (temp_bean.transform.position.x, temp_bean.transform.position.y, temp_bean.transform.position.z - 10), Quaternion.identity);
			EffectMusicController.Instance.Play (beans_ice_clip);
			temp_bean.GetComponent<BeanController> ().ChangeToNormal ();
		}
		
			
		FindNoLink ();
		
		RemoveBeans (temp_list, true);
		if (!CheckNoBean ()) {
			PrepareToPositive ();
		}
	}
	
	public void CheckAndDestroy (ArrayList temp_arraylist)
	{
		StartCoroutine (CheckAndDestory (temp_arraylist));
	}
	
	/// <summary>
	/// A group of 3 or more counts as a match. Plain beans are unlinked, and ice beans are thawed,
	/// set LINKED and taken out of the group, so they survive. After 0.03 s the rest of the group
	/// is destroyed together with any beans left unconnected.
	/// </summary>
	IEnumerator CheckAndDestory (ArrayList temp_arraylist)
	{
		if (temp_arraylist.Count >= 3) {
			
			
			ArrayList temp_iceBeanArray = new ArrayList ();
			foreach (GameObject temp in temp_arraylist) {
				BeanController temp_beanCon = temp.GetComponent<BeanController> ();
				if (temp_beanCon.beanAttribute == BeanAttribute.NULL) {
					temp_beanCon.RemoveRelation ();
					
				} else if (temp_beanCon.beanAttribute == BeanAttribute.ICE) {
					temp_beanCon.ChangeToNormal ();
					temp_beanCon.beanState = BeanState.LINKED;
					temp_iceBeanArray.Add (temp);
				}
			}
			foreach (GameObject temp_iceBean in temp_iceBeanArray) {
				GameObject ice_fire_object = iceFirePrefab;
				Instantiate (ice_fire_object, new Vector3 (temp_iceBean.transform.position.x, temp_iceBean.transform.position.y, temp_iceBean.transform.position.z - 10), Quaternion.identity);
				EffectMusicController.Instance.Play (beans_ice_clip);
				temp_arraylist.Remove (temp_iceBean);
			}

			yield return new WaitForSeconds(0.03f);
			
			FindNoLink ();
			
			
			RemoveBeans (temp_arraylist, false);
			EffectMusicController.Instance.Play (beans_destoryed_clip);
			
		} else {
			// A group smaller than 3 is not cleared, so its beans are set back to LINKED.
			foreach (GameObject temp in temp_arraylist) {
				
				temp.GetComponent<BeanController> ().beanState = BeanState.LINKED;
				
			}
			//换回状态
			heartController.HideHeart ();
		}
		
		// Runs after both branches. The preview is promoted unless heartController.isAddBean is
		// set.
		if (!heartController.isAddBean) {
			PrepareToPositive ();
		}
	}
	
	/// <summary>
	/// Every bean not already REMOVED is set to NOLINKED, then the center is set LINKED and
	/// DetectionLink is called on it. Beans still NOLINKED afterwards count as detached in
	/// RemoveBeans, so this must run after the removed beans are marked and before RemoveBeans.
	/// </summary>
	private void FindNoLink ()
	{
		foreach (GameObject temp_list in beansArray) {
			BeanController temp_beanCon = temp_list.GetComponent<BeanController> ();
			
			if (temp_beanCon.beanState != BeanState.REMOVED) {
				temp_beanCon.beanState = BeanState.NOLINKED;
			}
		}
		centerBean.GetComponent<BeanController> ().beanState = BeanState.LINKED;
		centerBean.GetComponent<BeanController> ().DetectionLink ();
		
	}
	
	/// <summary>
	/// Adds every NOLINKED board bean to the caller's list, then walks the list by index. Detached
	/// beans score as drops and fall through DropDown, and the others score as removals and are
	/// destroyed behind a blast effect.
	/// </summary>
	private void RemoveBeans (ArrayList tempList, bool isBomb)
	{
		
		
		// Detached beans are gathered before anything is removed, because the loop below removes
		// from beansArray.
		foreach (GameObject tempList1 in beansArray) {
			
			BeanController beanCon = tempList1.GetComponent<BeanController> ();
			
			if (beanCon.beanState == BeanState.NOLINKED) {
				
				
				tempList.Add (tempList1);
			}
		}

		for (int i = 0; i < tempList.Count; i++) {
			GameObject tempObj = (GameObject)tempList [i];

			beansArray.Remove (tempObj);
			
			BeanController beanCon = tempObj.GetComponent<BeanController> ();
			
			if (beanCon.beanState == BeanState.NOLINKED) {
				// The index is passed as the score number. A 3-bean match with 2 detached beans
				// passes 0, 1 and 2 for the match and 3 and 4 for the drops; bomb removals always
				// pass 0.
				AddScore (false, i, tempObj.transform.position);
				beansArray.Remove (tempObj);
				beanCon.RemoveRelation ();
				beanCon.DropDown ();
				
			} else {
				
				if (!isBomb) {
					AddScore (true, i, tempObj.transform.position);
				} else {
					AddScore (true, 0, tempObj.transform.position);
				}

				Vector3 temp_vector = new Vector3 (tempObj.transform.position.x, tempObj.transform.position.y, -2);
				GameObject bomb = Instantiate (bombPrefab, temp_vector, Quaternion.identity)as GameObject;
				bomb.transform.parent = beansObject.transform;
				Destroy (tempObj);
			}
		}
		
	}
	
	/// <summary>
	/// Shows floating score text at the bean's x and y, keeping the prefab's z. The same arguments
	/// credit the score in levelDataController, so the shown and counted values always match.
	/// </summary>
	private void AddScore (bool isRemoveBean, int number, Vector3 temp_position)
	{
		
		GameObject temp_obj = Instantiate (addScoreTextPrefab, new Vector3 (temp_position.x, temp_position.y, addScoreTextPrefab.transform.position.z), Quaternion.identity)as GameObject;
		temp_obj.GetComponent<AddScoreController> ().ShowAddScore (isRemoveBean, number);

		levelDataController.AddScore (isRemoveBean, number);
	}
	
	
	/// <summary>
	/// Returns true when only one bean is left; that branch also awards the spare-bean score and
	/// hides the pause button each time it runs. Otherwise it opens the buy-beans prompt when
	/// levelDataController.beanCount is 0 and still returns false.
	/// </summary>
	private bool CheckNoBean ()
	{
		bool temp_resu = false;
		
		if (beansArray.Count == 1) {
			levelDataController.AddSpareBeanScore ();
			pauseButton.gameObject.SetActive (false);

			temp_resu = true;
			return temp_resu;
		}
		
		if (levelDataController.beanCount == 0) {
			
			buyBeansController.ShowBuyBeans(Skill_Type.Type_Bean);
		}
		
		return temp_resu;
	}


	public void Reborn () {
		levelDataController.Reborn();
	}




	public void AddBeans ()
	{
		StartCoroutine (WaitToShootAddBeans ());
	}
	 
	/// <summary>
	/// Gets spawn positions from the black hole and waits 0.5 s. It then fires one new bean from
	/// each position toward beansArray[0] at speed 800, set up like a normal shot but tagged
	/// "addbean". After another 0.5 s it shows the hearts and promotes the preview.
	/// </summary>
	IEnumerator WaitToShootAddBeans ()
	{
		
		Vector3[] temp_vertorArray = blackHoleController.ShowAndReturnPosition (gameData.addBeanNumber);
		
		yield return new WaitForSeconds (0.5f);


		if (beansArray.Count <= 1) {
			// yield break also skips the ShowHeart and PrepareToPositive calls at the end.
			yield break;
		}

		foreach (var temp_pos in temp_vertorArray) {
			int temp_random = UnityEngine.Random.Range (0, beansArray.Count);
			GameObject temp_obj = (GameObject)beansArray [temp_random];
			
			// Uses the same reroll rule as CreateShootBean: only tags from 1 to 6 are copied.
			while (temp_obj.GetComponent<BeanController> ().beanTag == 0 
				|| temp_obj.GetComponent<BeanController> ().beanTag > 6) {
				temp_random = UnityEngine.Random.Range (0, beansArray.Count);
				temp_obj = (GameObject)beansArray [temp_random];		
			}
			int temp_tag = temp_obj.GetComponent<BeanController> ().beanTag;
			
			GameObject temp_bean = Instantiate (beanPrefab, new Vector3 (temp_pos.x, temp_pos.y, beanPrefab.transform.position.z), Quaternion.identity)as GameObject;
			temp_bean.GetComponent<BeanController> ().CreateShootBean (temp_tag);
			temp_bean.GetComponent<BeanController> ().beansObject = beansObject;
			
			
			temp_bean.AddComponent<Rigidbody> ();
			temp_bean.rigidbody.useGravity = false;
			temp_bean.rigidbody.mass = 0.5f;	
			temp_bean.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			temp_bean.rigidbody.freezeRotation = true;
			temp_bean.rigidbody.angularDrag = 0;
			temp_bean.collider.material = springMaterial;
			temp_bean.AddComponent<CollisionDetection>();
			temp_bean.GetComponent<CollisionDetection>().touch_bean_clip = touch_bean_clip;
			temp_bean.tag = "addbean";
			
			GameObject center_object = (GameObject)beansArray [0];
			
			Vector3 shot_Position = center_object.transform.position;
			shot_Position = new Vector3 (shot_Position.x, shot_Position.y, 0);
			Vector3 temp_direction = shot_Position - temp_bean.transform.position;
			temp_direction.Normalize ();
			temp_bean.rigidbody.AddForce (temp_direction * 800, ForceMode.VelocityChange);
		}
		
		yield return new WaitForSeconds (0.5f);


		heartController.ShowHeart ();
		PrepareToPositive ();


	}
	
	/// <summary>
	/// Reports the failed level to UmengController and hides the buy-beans panel. It disables
	/// shooting and clears the waiting-bean references without destroying those beans, then shows
	/// the overlay in fail mode.
	/// </summary>
	public void ShowFail ()
	{
		isGame = false;
		UmengController.Instance.FailLevel (GameDataController.Instance.currentGameLevel);
	
		if (buyBeansController.gameObject.activeSelf) {
			buyBeansController.gameObject.SetActive(false);
		}
		
		shootStat = ShootStat.disable;
		newShootBean = null;
		prepareShootBean = null;
		// One overlay instance is created and then reused by ShowFail, ShowSuccess and ShowPause.
		if (capionObject == null) {
			capionObject = Instantiate (capionPrefab, capionPrefab.transform.position, Quaternion.identity) as GameObject;
			capionController = capionObject.GetComponent<CapionController> ();
		}
		capionObject.SetActive (true);
		capionController.Fail ();
	}
	
	public void ShowSuccess (int temp_score, bool isNewRecord)
	{
		isGame = false;
		UmengController.Instance.FinishLevel (GameDataController.Instance.currentGameLevel);
		if (capionObject == null) {
			capionObject = Instantiate (capionPrefab, capionPrefab.transform.position, Quaternion.identity) as GameObject;
			capionController = capionObject.GetComponent<CapionController> ();
		}
		capionObject.SetActive (true);
		capionController.Win (temp_score, isNewRecord);


		// Only the last level index, Count - 1, also spawns the game-over hint.
		if (GameDataController.Instance.currentGameLevel == GameDataController.Instance.gameLevelData.Count - 1) {
			GameObject gameOverObject = Resources.Load ("GameOverHintPrefab") as GameObject; 
			Instantiate (gameOverObject, gameOverObject.transform.position, Quaternion.identity);
		}

		// The share dialog opens while the "ShareInivte" pref is 0, which is also the value when
		// the pref is unset.
		if (PlayerPrefs.GetInt ("ShareInivte", 0) == 0) {
			DialogManager.Instance.OpenDialog (DialogManager.eDialog.ShareInvite, 0.5f, -40f); 
		}
	}

	/// <summary>
	/// Plays the button sound and shows the overlay in pause mode. It leaves shootStat and isGame
	/// unchanged.
	/// </summary>
	public void ShowPause () {
		EffectMusicController.Instance.PlayButtonAudio ();
		if (capionObject == null) {
			capionObject = Instantiate(capionPrefab, capionPrefab.transform.position, Quaternion.identity) as GameObject;
			capionController = capionObject.GetComponent<CapionController>();
		}
		capionObject.SetActive(true);
		capionController.Pause();
	}
}

/// <summary>
/// Gates shooting. Only able and disable are assigned in this file.
/// </summary>
public enum ShootStat
{
	able,
	disable,
	untouch
}
