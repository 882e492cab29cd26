/*
 * Manages one bean in a cluster: its sprite skin, its links to six surrounding slots, and its
 * removal. Slot i of one bean faces slot (i+3) mod 6 of the neighbour in it, and every link is
 * written on both beans. When a shot bean lands, FindLocationAndRelation snaps it to the nearest
 * free slot of the bean it touched and links it to nearby beans through FindRelation. It then
 * either hands a bomb to GameController, or flood-fills matching tags and passes the group to
 * GameController.CheckAndDestroy. DropDown frees a bean with physics, and Remove fades it out and
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class BeanController : MonoBehaviour {
	
	private tk2dSprite gameSprite;
	
	/// <summary>
	/// Markers for the world positions of the six slots; index i here matches index i in
	/// aroundObjectArray.
	/// </summary>
	public GameObject[] locationObejectArray = new GameObject[6];
	/// <summary>
	/// Neighbouring bean in each slot, or null if the slot is empty; the slot helpers below assume
	/// six entries.
	/// </summary>
	public GameObject[] aroundObjectArray;
	public GameObject beanIceObject;
	
	public GameObject beansObject;
	/// <summary>
	/// Ring number, 0 for the centre bean; CreateRandomBean stamps it on new beans and uses it in
	/// their names.
	/// </summary>
	public int outLayer;
	/// <summary>
	/// Row of pictureName: rows 0 to 6 hold the coloured faces, and rows 7 to 10 hold the
	/// chameleon, bomb, clear and stone sprites.
	/// </summary>
	public int beanTag;
	public BeanAttribute beanAttribute;
	public BeanState beanState;
	
	private GameObject beanPrefab;
	
	/// <summary>
	/// Eleven rows of three sprite names: the resting face, then two alternate faces, which are
	/// empty for rows 7 to 10.
	/// </summary>
	private string[,] pictureName;
	
	/// <summary>
	/// ChoiceSkin runs first because every sprite lookup reads pictureName.
	/// </summary>
	private void Awake () {
		ChoiceSkin();
		
		beanPrefab = Resources.Load("BeanPrefab") as GameObject;
		gameSprite = gameObject.GetComponent<tk2dSprite>();

		beanIceObject.SetActive (false);
	}
	
	/// <summary>
	/// The five skins differ only in rows 0 to 6; rows 7 to 10 are the same for all of them.
	/// </summary>
	public void ChoiceSkin () {
		switch(PlayerPrefsController.Instance.beanSkinType) {
		case BeanSkinType.bean:
			pictureName = new string[,] {{"bean_write0", "bean_write1", "bean_write2"}, 
										{"bean_green0", "bean_green1", "bean_green2"}, 
										{"bean_bluish0", "bean_bluish1", "bean_bluish2"}, 
										{"bean_blue0", "bean_blue1", "bean_blue2"},
										{"bean_purple0", "bean_purple1", "bean_purple2"}, 
										{"bean_red0", "bean_red1", "bean_red2"}, 
										{"bean_yellow0", "bean_yellow1", "bean_yellow2"},
										{"bean_chameleon", "", ""},
										{"bean_bomb", "", ""},
										{"bean_clear", "", ""},
										{"bean_stone", "", ""}};
			break;
		case BeanSkinType.ninja:
			pictureName = new string[,] {{"ninja_First0", "ninja_First1", "ninja_First2"}, 
				{"ninja_Second0", "ninja_Second1", "ninja_Second2"}, 
				{"ninja_Third0", "ninja_Third1", "ninja_Third2"}, 
				{"ninja_Fourth0", "ninja_Fourth1", "ninja_Fourth2"},
				{"ninja_Fifth0", "ninja_Fifth1", "ninja_Fifth2"}, 
				{"ninja_Sixth0", "ninja_Sixth1", "ninja_Sixth2"}, 
				{"ninja_Seventh0", "ninja_Seventh1", "ninja_Seventh2"},
				{"bean_chameleon", "", ""},
				{"bean_bomb", "", ""},
				{"bean_clear", "", ""},
				{"bean_stone", "", ""}};
			break;
		case BeanSkinType.pirates:
			pictureName = new string[,] {{"pirates_First0", "pirates_First1", "pirates_First2"}, 
				{"pirates_Second0", "pirates_Second1", "pirates_Second2"}, 
				{"pirates_Third0", "pirates_Third1", "pirates_Third2"}, 
				{"pirates_Fourth0", "pirates_Fourth1", "pirates_Fourth2"},
				{"pirates_Fifth0", "pirates_Fifth1", "pirates_Fifth2"}, 
				{"pirates_Sixth0", "pirates_Sixth1", "pirates_Sixth2"}, 
				{"pirates_Seventh0", "pirates_Seventh1", "pirates_Seventh2"},
				{"bean_chameleon", "", ""},
				{"bean_bomb", "", ""},
				{"bean_clear", "", ""},
				{"bean_stone", "", ""}};
			break;
		case BeanSkinType.hero:
			pictureName = new string[,] {{"hero_First0", "hero_First1", "hero_First2"}, 
				{"hero_Second0", "hero_Second1", "hero_Second2"}, 
				{"hero_Third0", "hero_Third1", "hero_Third2"}, 
				{"hero_Fourth0", "hero_Fourth1", "hero_Fourth2"},
				{"hero_Fifth0", "hero_Fifth1", "hero_Fifth2"}, 
				{"hero_Sixth0", "hero_Sixth1", "hero_Sixth2"}, 
				{"hero_Seventh0", "hero_Seventh1", "hero_Seventh2"},
				{"bean_chameleon", "", ""},
				{"bean_bomb", "", ""},
				{"bean_clear", "", ""},
				{"bean_stone", "", ""}};
			break;
			
		case BeanSkinType.monster:
			pictureName = new string[,] {{"monster_First0", "monster_First1", "monster_First2"}, 
				{"monster_Second0", "monster_Second1", "monster_Second2"}, 
				{"monster_Third0", "monster_Third1", "monster_Third2"}, 
				{"monster_Fourth0", "monster_Fourth1", "monster_Fourth2"},
				{"monster_Fifth0", "monster_Fifth1", "monster_Fifth2"}, 
				{"monster_Sixth0", "monster_Sixth1", "monster_Sixth2"}, 
				{"monster_Seventh0", "monster_Seventh1", "monster_Seventh2"},
				{"bean_chameleon", "", ""},
				{"bean_bomb", "", ""},
				{"bean_clear", "", ""},
				{"bean_stone", "", ""}};
			break;
		}
	}

	/// <summary>
	/// Reapplies the resting face, for example after ChoiceSkin has swapped pictureName.
	/// </summary>
	public void ChangeSkin () {
		gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag, 0]);
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Only rows 0 to 6 have alternate faces, so special beans skip the blink.
	/// </summary>
	public void ChangeFace () {
		if(beanTag <= 6) {
			StartCoroutine(changeFace ());
		}
	}
	
	private IEnumerator changeFace() {
		// Integer Random.Range leaves out the upper bound, so this yields 0 or 1. One of the two
		// alternate faces shows for 0.2 seconds before the resting face comes back.
		int randomIndex = Random.Range(0, 2);

		if (randomIndex == 0) {
			gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag,2]);
			yield return new WaitForSeconds(0.2f);
			gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag,0]);
		} else {
			gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag,1]);
			yield return new WaitForSeconds(0.2f);
			gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag,0]);
		}
	}
	
	/// <summary>
	/// Switches this bean to a special row; tag 9 also resets the scale to 1.
	/// </summary>
	public void ChangeToSkill (int temp_beanTag) {
		beanTag = temp_beanTag;
		gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag, 0]);
		
		if (temp_beanTag == 9) {
			gameObject.transform.localScale = new Vector3(1, 1, 1);
		}
	}
	
	/// <summary>
	/// Row 10 has no alternate faces, so a stone bean no longer blinks.
	/// </summary>
	public void ChangeToStone () {
		beanTag = 10;
		gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag, 0]);
	}
	
	public void ChangeToIce () {
		beanAttribute = BeanAttribute.ICE;
		beanIceObject.SetActive(true);
	}

	public void ChangeToNormal () {
		beanAttribute = BeanAttribute.NORMAL;
		beanIceObject.SetActive(false);
	}

	// 随机属性Bean
	public void CreateRandomBean (int temp_Count, int temp_location, int temp_outLayer, ArrayList temp_list) {
		// Spawns the new bean at this bean's slot marker and links both ways: this bean's slot
		// points to the new bean, and the new bean's opposite slot points back.
		GameObject obj = Instantiate (beanPrefab, 
										locationObejectArray[temp_location].transform.position,
										Quaternion.identity)
											as GameObject;

		aroundObjectArray[temp_location] = obj;
		obj.name = "Bean" + temp_outLayer;
		temp_list.Add(obj);
		obj.transform.parent = beansObject.transform;

		// With temp_Count 4 the tag is 1 to 4 because the maximum is excluded, so tag 0 is never
		// drawn here.
		int randomIndex = Random.Range(1, temp_Count + 1);
		int tags = randomIndex;

		tk2dSprite sprite = obj.GetComponent<tk2dSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(pictureName[tags, 0]);

		obj.GetComponent<BeanController>().beanTag = tags;
		obj.GetComponent<BeanController>().outLayer = temp_outLayer;
		obj.GetComponent<BeanController>().aroundObjectArray [getAnotherLocation(temp_location)] = gameObject;
		obj.GetComponent<BeanController>().beansObject = beansObject;
	}

	// 猎杀的Bean
	public void CreateShootBean (int temp_tag) {
		beanTag = temp_tag;
		gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag, 0]);
	}
	
	/// <summary>
	/// Sets this bean up as the ring-0 centre with tag 0 and adds it to the shared list.
	/// </summary>
	public void CreateCenterBean (ArrayList temp_list) {
		beanTag = 0;
		outLayer = 0;
		gameObject.name = "Bean0";
		temp_list.Add(gameObject);
		gameSprite.spriteId = gameSprite.GetSpriteIdByName(pictureName[beanTag, 0]);
	}
	
	public void CreateAroundBean (int temp_Count, int temp_outLayer, ArrayList temp_list) {
		
		// First pass: every empty slot gets a new random bean in ring temp_outLayer.
		for (int i = 0; i < aroundObjectArray.Length; i ++) {
			GameObject obj = aroundObjectArray[i];
			if (obj == null) {
				CreateRandomBean(temp_Count, i, temp_outLayer, temp_list);
			}
		}
		
		// Second pass links each pair of adjacent neighbours, slot i with slot i+1, where 5 wraps
		// to 0. For example, with i=0 and index2=1, neighbour 0 stores neighbour 1 in its slot
		// getNextLocation(0)=2, and neighbour 1 stores neighbour 0 in its slot
		// getLastLocation(1)=5.
		for (int i = 0; i < aroundObjectArray.Length; i ++) {
			GameObject tempOne = aroundObjectArray[i];
			BeanController tempOneController = tempOne.GetComponent<BeanController>();
			if (tempOne != null) {
				int index2 = 0;
				if (i < 5) {
					index2 = i + 1;
				}
				GameObject tempTwo = aroundObjectArray[index2];
				BeanController tempTwoController = tempTwo.GetComponent<BeanController>();
				if (tempTwo != null) {
					// Existing links are kept; only empty slots are filled.
					if(tempOneController.aroundObjectArray[getNextLocation(i)] == null) {
						tempOneController.aroundObjectArray[getNextLocation(i)] = tempTwo;
					}
					if(tempTwoController.aroundObjectArray[getLastLocation(index2)] == null) {
						tempTwoController.aroundObjectArray[getLastLocation(index2)] = tempOne;
					}
				}
			}

		}
		
	}

	/// <summary>
	/// Attaches this shot bean to otherObject, the bean it touched, then links it and resolves the
	/// landing.
	/// </summary>
	public void FindLocationAndRelation (GameObject otherObject, ArrayList temp_beansArray) {

		BeanController controller = otherObject.GetComponent<BeanController>();

		ArrayList locationArray = new ArrayList();

		for (int i = 0; i < controller.aroundObjectArray.Length; i ++) {
			if(controller.aroundObjectArray[i] == null) {
				locationArray.Add(i);
			}
		}

		float distance = 0f;
		int locationIndex = 0;

		// Picks the free slot whose marker is nearest to this bean's current position, and ties
		// keep the earlier slot. locationIndex indexes locationArray, so it is turned into a slot
		// number below.
		for (int i = 0; i < locationArray.Count; i ++) {
			GameObject locationObj = controller.locationObejectArray[(int)locationArray[i]];
			float tempDistance = Vector2.Distance(gameObject.transform.position, locationObj.transform.position);
			if (i == 0) {
				distance = tempDistance;
				locationIndex = i;
			} else {
				if (tempDistance < distance) {
					distance = tempDistance;
					locationIndex = i;
				}
			}
		}
		
		int finalLocatoin = (int)locationArray[locationIndex];

		gameObject.transform.position = controller.locationObejectArray[finalLocatoin].transform.position;

		// Clears the collider's physics material, reparents the bean under the shared beans object
		// and zeroes its local rotation.
		gameObject.collider.material = null;
		gameObject.transform.parent = beansObject.transform;

		gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
		
		// 为bean与周围的关系构建关联
		
		controller.aroundObjectArray [finalLocatoin] = gameObject;
		// Reverse link: the touched bean sits in the opposite slot of this bean.
		aroundObjectArray [getAnotherLocation(finalLocatoin)] = otherObject;

		// Then links any other bean that lies next to the new position.
		FindRelation(temp_beansArray);

		// 方便bomb的检测工作
		if (beanTag == 8) {
			// A bomb bean goes to GameController and skips the colour match.
			GameObject.Find("tk2dCamera").GetComponent<GameController>().CreateBomb(this);
		}
		// 为布局做准备
		else if (gameObject.tag == "bean") {
			// A bean tagged "bean" starts a colour match; one tagged "addbean" is only retagged
			// "bean", with no match.
			DetectionRemove();
		} else if (gameObject.tag == "addbean") {
			gameObject.tag = "bean";
		}
	}

	private void DetectionRemove () {

		ArrayList tempArray = new ArrayList();
		// The gathered list can include this bean, which is reached back through a matching
		// neighbour.
		JudgeEqual(tempArray, beanTag);

		// 做最后的消除
		GameObject.Find("tk2dCamera").GetComponent<GameController>().CheckAndDestroy(tempArray);
	}

	/// <summary>
	/// Depth-first flood fill. Each neighbour with the same tag that is not yet REMOVED is marked
	/// REMOVED before the recursion, so no bean is added twice. For example, a chain A-B-C of tag 3
	/// started at A adds B, A and C.
	/// </summary>
	private void JudgeEqual (ArrayList temp_array, int temp_tag) {

		for (int i = 0; i < aroundObjectArray.Length; i ++) {

			GameObject tempObj = aroundObjectArray[i];
			if (tempObj != null) {
				BeanController tempController = tempObj.GetComponent<BeanController>();
				if (tempController.beanTag == temp_tag && tempController.beanState != BeanState.REMOVED) {
					tempController.beanState = BeanState.REMOVED;
					temp_array.Add(tempObj);
					tempController.JudgeEqual(temp_array, temp_tag);
				}
			}
		}

	}

	/// <summary>
	/// Clears every link on both sides, using the opposite-slot rule for the neighbour's entry.
	/// </summary>
	public void RemoveRelation () {
		for (int i = 0; i < aroundObjectArray.Length; i ++) {
			GameObject tempObj = aroundObjectArray[i];
			if (tempObj != null) {
				BeanController tempController = tempObj.GetComponent<BeanController>();
				tempController.aroundObjectArray [getAnotherLocation (i)] = null;
				aroundObjectArray [i] = null;
			}
		}
	}

	/// <summary>
	/// Marks LINKED every bean reached through neighbours that are still NOLINKED. Beans already
	/// LINKED or REMOVED stop the walk, and this bean's own state is left unchanged.
	/// </summary>
	public void DetectionLink () {

		for (int i = 0; i < aroundObjectArray.Length; i ++) {

			GameObject tempObj = aroundObjectArray[i];
			if (tempObj != null) {
			BeanController tempController = tempObj.GetComponent<BeanController>();
				if (tempController.beanState == BeanState.NOLINKED) {
					tempController.beanState = BeanState.LINKED;
					tempController.DetectionLink();
				}
			}
		}
	}

	/// <summary>
	/// The distance to slot marker 0 stands for the distance of any adjacent bean. Each listed bean
	/// within 1 unit of that distance is treated as adjacent. It is linked into every empty slot
	/// whose marker lies within 1 unit of it, and gets the reverse link in its opposite slot.
	/// </summary>
	private void FindRelation (ArrayList temp_beansArray) {

		ArrayList tempArray = new ArrayList();
		float tempDistance = Vector2.Distance (locationObejectArray[0].transform.position, gameObject.transform.position);

		foreach (GameObject obj in temp_beansArray) {
			
			float objDistanece = Vector2.Distance (obj.transform.position, gameObject.transform.position);
			
			if (Mathf.Abs (tempDistance - objDistanece) < 1f) {
				tempArray.Add(obj);

				for (int i = 0; i < locationObejectArray.Length; i ++) {
					GameObject temp2 = locationObejectArray[i];
					// 加上对距离小于一的判断
					if (Vector2.Distance(temp2.transform.position, obj.transform.position) < 1f && aroundObjectArray [i] == null) {
						aroundObjectArray[i] = obj; 
						obj.GetComponent<BeanController>().aroundObjectArray[getAnotherLocation (i)] = gameObject;

					}
				}
			}
		}
	}

	/// <summary>
	/// Detaches the bean, moves it to z 190 and adds a rigidbody frozen in z, the extra downward
	/// force and crash handling.
	/// </summary>
	public void DropDown () {
		gameObject.transform.parent = null;
		gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, 190f);
		
		gameObject.AddComponent<Rigidbody>();
		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
		gameObject.rigidbody.mass = 1.0f;
		gameObject.rigidbody.angularDrag = 0.8f;
		gameObject.rigidbody.drag = 0.2f;
		gameObject.AddComponent<BeanGrivaty>();
		gameObject.AddComponent<CrashController>();
		
		// The coroutine is started by its name as a string, so the name must stay equal to the
		// method Remove.
		StartCoroutine ("Remove");
	}
	
	/// <summary>
	/// Waits 4 seconds, then fades alpha from 1 to 0 over 1.5 seconds before destroying the bean.
	/// For example, 0.75 seconds into the fade smoothval is 0.5, so alpha is 0.5.
	/// </summary>
	public IEnumerator Remove () {
		yield return new WaitForSeconds(4f);
		
		float alpha = 0;
		float time = 1.5f;
		float beginTime = Time.time;
		// 当前的时间
		Color startColor0 = new Color (gameSprite.color.r, gameSprite.color.g, gameSprite.color.b, 1f);
		Color lastColor0 = new Color (gameSprite.color.r, gameSprite.color.g, gameSprite.color.b, alpha);
		int index = 0;
		while (true) {
			// Yielding a value waits one frame.
			yield return 1;
			float yTime = Time.time - beginTime;
			if (yTime > time) {
				break;
			}
			float smoothval = yTime / time;
			gameSprite.color = Color.Lerp (startColor0, lastColor0, smoothval);
			index ++;
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Opposite slot, (i+3) mod 6: 0 faces 3 and 4 faces 1. Input outside 0 to 5 returns 0.
	/// </summary>
	private int getAnotherLocation(int temp_location) {
		switch (temp_location) {
		case 0:
			return 3;
		case 1:
			return 4;
		case 2:
			return 5;
		case 3:
			return 0;
		case 4:
			return 1;
		case 5:
			return 2;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Returns (i+2) mod 6, the slot in which the neighbour at slot i sees the neighbour at slot
	/// i+1.
	/// </summary>
	private int getNextLocation(int temp_location) {
		switch (temp_location) {
		case 0:
			return 2;
		case 1:
			return 3;
		case 2:
			return 4;
		case 3:
			return 5;
		case 4:
			return 0;
		case 5:
			return 1;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Returns (i+4) mod 6, the slot in which the neighbour at slot i sees the neighbour at slot
	/// i-1. It equals the opposite of getNextLocation(i-1): for example, 1 gives 5, opposite of 2.
	/// </summary>
	private int getLastLocation(int temp_location) {
		switch (temp_location) {
		case 0:
			return 4;
		case 1:
			return 5;
		case 2:
			return 0;
		case 3:
			return 1;
		case 4:
			return 2;
		case 5:
			return 3;
		}
		
		return 0;
	}
}

/// <summary>
/// ChangeToIce and ChangeToNormal set ICE and NORMAL; NULL, value 0, is the field's default.
/// </summary>
public enum BeanAttribute
{
	NULL,
	NORMAL,
	ICE
}

/// <summary>
/// JudgeEqual sets REMOVED and DetectionLink sets LINKED; NOLINKED, value 0, is the default.
/// </summary>
public enum BeanState
{
	NOLINKED,
	LINKED,
	REMOVED
}
