/*
 * Tracks the current level's score, remaining beans and a saved power meter, and shows them in
 * text meshes and two clipped slider bars. Start loads the level's data and places the three stars
 * along the blue bar in proportion to their thresholds. During play, each AddScore call updates
 * the blue bar, lights any star whose threshold is reached, and adds one saved power point; a full
 * meter enables the light object, whose click triggers the skill. AddSpareBeanScore ends the
 * level: it tweens the score up by 300 per leftover bean while counting the beans down to zero,
 * then reports success or failure to the game controller.
 */
using System.Collections;
using UnityEngine;

public class LevelDataController : MonoBehaviour
{
	public tk2dTextMesh scoreText;

	public tk2dTextMesh targetText;

	public tk2dTextMesh beanCountText;

	public tk2dTextMesh beanScoreText;

	public tk2dTextMesh levelText;

	public tk2dClippedSprite blueSlider;

	public tk2dClippedSprite redSlider;

	public GameObject lightObject;

	public GameController gameController;

	public SkillController skillController;

	private GameLevelData gameLevelData;

	public int score;

	public int beanCount;

	public int power;

	public tk2dSprite[] starSpriteArray;

	public tk2dTextMesh testMesh;

	public AudioClip addScoreClip;

	public AudioClip[] comboClipArray;

	public AudioClip change_props_clip;

	public GameObject showAddScoreObject;

	/// <summary>
	/// Sprite names the stars switch to once reached; the indices match starSpriteArray and
	/// comboClipArray.
	/// </summary>
	private string[] starName = new string[3] { "star0", "star1", "star2" };

	/// <summary>
	/// Red bar fill is power divided by this, so a power of 150 fills half the bar.
	/// </summary>
	private int target_Power = 300;

	private void Start()
	{
		InitGameLevelData();
	}

	private void OnEnable()
	{
		// Subscribing here and removing the handler in OnDisable keeps UseSkill from being added
		// twice when the object is re-enabled.
		lightObject.GetComponent<tk2dUIItem>().OnClick += UseSkill;
	}

	private void OnDisable()
	{
		lightObject.GetComponent<tk2dUIItem>().OnClick -= UseSkill;
	}

	public void Reborn()
	{
		// Resets to a fixed 5 beans, not the level's times value.
		beanCount = 5;
		beanCountText.text = beanCount.ToString();
		beanCountText.Commit();
	}

	public void InitGameLevelData()
	{
		iTween.Init(gameObject);
		// Shows the stored score for the current level index.
		testMesh.text = PlayerPrefsController.Instance.level_Score[GameDataController.Instance.currentGameLevel].ToString();
		testMesh.Commit();
		gameLevelData = GameDataController.Instance.gameLevelData[GameDataController.Instance.currentGameLevel];
		beanCount = gameLevelData.times;
		levelText.text = (GameDataController.Instance.currentGameLevel + 1).ToString();
		levelText.Commit();
		beanCountText.text = beanCount.ToString();
		beanCountText.Commit();
		targetText.text = gameLevelData.oneStarCondition.ToString();
		targetText.Commit();
		scoreText.text = score.ToString();
		scoreText.Commit();
		power = PlayerPrefsController.Instance.power;
		beanScoreText.renderer.enabled = false;
		// The blue bar starts empty and only fills through ChangeBlueSlider.
		blueSlider.clipTopRight = new Vector2(0f, 1f);
		// The float cast avoids integer division, which would leave the bar empty until power
		// reaches 300.
		redSlider.clipTopRight = new Vector2((float)power / target_Power, 1f);
		if (power >= target_Power)
		{
			Debug.Log("power" + power);
			lightObject.SetActive(true);
		}
		SetStarPostion();
	}

	private void SetStarPostion()
	{
		float blueSliderWidth = blueSlider.GetBounds().size.x;
		Debug.Log("blueSliderWidth" + blueSliderWidth);
		float starSpriteWidth = starSpriteArray[0].GetBounds().size.x;
		Debug.Log("starSpriteWidth" + starSpriteWidth);
		for (int i = 0; i < starSpriteArray.Length; i++)
		{
			tk2dSprite starSprite = starSpriteArray[i];
			float condition = 0f;
			if (i == 0)
			{
				condition = gameLevelData.oneStarCondition;
			}
			else if (i == 1)
			{
				condition = gameLevelData.twoStarCondition;
			}
			else if (i == 2)
			{
				condition = gameLevelData.threeStarCondition;
			}
			float ratio = condition / (float)gameLevelData.threeStarCondition;
			// Centres each star at its threshold's fraction of the bar. For example, with the bar
			// at x 0, bar width 10, star width 1, one-star 1000 and three-star 3000: -5 + 0.333 ×
			// 10 - 0.5 gives about -2.17, and the three-star star sits at 4.5.
			float positionX = blueSlider.transform.position.x - blueSliderWidth / 2f + ratio * blueSliderWidth - starSpriteWidth / 2f;
			Vector3 position = new Vector3(positionX, starSprite.transform.position.y, starSprite.transform.position.z);
			starSprite.transform.position = position;
		}
	}

	public void UseBean()
	{
		beanCount--;
		beanCountText.text = beanCount.ToString();
		beanCountText.Commit();
	}

	public void AddScore(bool isRemoveBean, int number)
	{
		// Adds a flat 100, except when isRemoveBean is set and number is above 1, which gives 100
		// × (number - 1); for example, 4 gives 300.
		int addedScore = (!isRemoveBean) ? 100 : ((number > 1) ? (100 * (number - 1)) : 100);
		score += addedScore;
		scoreText.text = score.ToString();
		scoreText.Commit();
		ChangeStarColor();
		ChangeBlueSlider();
		// Adds one power point per call, however many points were scored.
		ChangeRedSlider();
	}

	private void ChangeRedSlider()
	{
		// Power only rises below the target, so the light object is enabled once, on reaching it.
		// Each step is saved, so the meter carries across levels.
		if (power < target_Power)
		{
			Debug.Log("changeredslider");
			power++;
			redSlider.clipTopRight = new Vector2((float)power / target_Power, 1f);
			PlayerPrefsController.Instance.SetPower(power);
			if (power == target_Power)
			{
				lightObject.SetActive(true);
			}
		}
	}

	private void UseSkill()
	{
		// The skill is ignored while shooting is disabled; otherwise it uses up all power and
		// clears the saved value.
		if (gameController.shootStat != ShootStat.disable)
		{
			EffectMusicController.Instance.Play(change_props_clip);
			lightObject.SetActive(false);
			power = 0;
			redSlider.clipTopRight = new Vector2((float)power / target_Power, 1f);
			PlayerPrefsController.Instance.SetPower(power);
			gameController.ChangeToClear();
			skillController.isPowerSkill = true;
		}
	}

	public void AddSpareBeanScore()
	{
		// The final total is fixed up front: a score of 2000 with 3 beans gives 2900.
		StartCoroutine(AddScoreAnimation(score + beanCount * 300));
		// The bean countdown waits 1.25 s, matching the 0.25 s + 1 s popup before the score tween,
		// so both 1.5 s tweens run together.
		StartCoroutine(CutBeanAnimation());
	}

	private void AddScoreStep(float temp_score)
	{
		// Called with each interpolated value from the iTween tween and truncated. Unlike
		// AddScore, it leaves the power meter alone.
		score = (int)temp_score;
		EffectMusicController.Instance.Play(addScoreClip);
		scoreText.text = score.ToString();
		scoreText.Commit();
		ChangeBlueSlider();
		ChangeStarColor();
	}

	private IEnumerator AddScoreAnimation(int finalScore)
	{
		Debug.Log("finalScore : " + finalScore);
		skillController.DisableSkill();
		showAddScoreObject.SetActive(true);
		beanScoreText.renderer.enabled = true;
		iTween.ScaleTo(beanScoreText.gameObject, new Vector3(1.2f, 1.2f, 1f), 0.25f);
		yield return new WaitForSeconds(0.25f);
		iTween.ScaleTo(beanScoreText.gameObject, new Vector3(1f, 1f, 1f), 0.25f);
		yield return new WaitForSeconds(1f);
		beanScoreText.renderer.enabled = false;
		// iTween calls AddScoreStep and AddScoreCompletion by name, so renaming either breaks the
		// tally.
		iTween.ValueTo(gameObject, iTween.Hash("from", score, "to", finalScore, "time", 1.5f, "onupdate", "AddScoreStep", "oncomplete", "AddScoreCompletion"));
	}

	private void AddScoreCompletion()
	{
		showAddScoreObject.SetActive(false);
		if (score >= gameLevelData.oneStarCondition)
		{
			// The one-star threshold decides success. The result of SetLevelScore is passed on to
			// ShowSuccess.
			if (PlayerPrefsController.Instance.SetLevelScore(score))
			{
				gameController.ShowSuccess(score, true);
			}
			else
			{
				gameController.ShowSuccess(score, false);
			}
		}
		else
		{
			gameController.ShowFail();
		}
	}

	private IEnumerator CutBeanAnimation()
	{
		yield return new WaitForSeconds(1.25f);
		// No completion callback is set; the final update brings beanCount to 0.
		iTween.ValueTo(gameObject, iTween.Hash("from", beanCount, "to", 0, "time", 1.5f, "onupdate", "SubBeanCountStep"));
	}

	private void SubBeanCountStep(float temp_beanCount)
	{
		beanCount = (int)temp_beanCount;
		beanCountText.text = beanCount.ToString();
		beanCountText.Commit();
	}

	private void ChangeBlueSlider()
	{
		// The fill is score over the three-star threshold, so 1500 of 3000 gives half.
		blueSlider.clipTopRight = new Vector2((float)score / gameLevelData.threeStarCondition, 1f);
	}

	private void ChangeStarColor()
	{
		if (score >= gameLevelData.oneStarCondition)
		{
			// Comparing sprite ids means the sound and pop play once per star, even though this
			// runs on every score change.
			if (starSpriteArray[0].spriteId != starSpriteArray[0].GetSpriteIdByName(starName[0]))
			{
				starSpriteArray[0].spriteId = starSpriteArray[0].GetSpriteIdByName(starName[0]);
				ChangeStarScaleXAnimationToBig(starSpriteArray[0].gameObject);
				EffectMusicController.Instance.Play(comboClipArray[0]);
			}
		}
		if (score >= gameLevelData.twoStarCondition)
		{
			if (starSpriteArray[1].spriteId != starSpriteArray[1].GetSpriteIdByName(starName[1]))
			{
				starSpriteArray[1].spriteId = starSpriteArray[1].GetSpriteIdByName(starName[1]);
				ChangeStarScaleXAnimationToBig(starSpriteArray[1].gameObject);
				EffectMusicController.Instance.Play(comboClipArray[1]);
			}
		}
		if (score >= gameLevelData.threeStarCondition && starSpriteArray[2].spriteId != starSpriteArray[2].GetSpriteIdByName(starName[2]))
		{
			starSpriteArray[2].spriteId = starSpriteArray[2].GetSpriteIdByName(starName[2]);
			ChangeStarScaleXAnimationToBig(starSpriteArray[2].gameObject);
			EffectMusicController.Instance.Play(comboClipArray[2]);
		}
	}

	private void ChangeStarScaleXAnimationToBig(GameObject temp_gameObject)
	{
		// Chains three tweens: stretch in X for 0.3 s, then in Y for 0.15 s through a callback on
		// this controller, then settle at 1.1 scale.
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", iTween.EaseType.easeInCubic);
		hashtable.Add("time", 0.3f);
		hashtable.Add("oncomplete", "ChangeStarScaleYAnimationToBig");
		hashtable.Add("oncompletetarget", gameObject);
		hashtable.Add("oncompleteparams", temp_gameObject);
		hashtable.Add("scale", new Vector3(1.4f, 1.1f, 1f));
		iTween.ScaleTo(temp_gameObject, hashtable);
	}

	private void ChangeStarScaleYAnimationToBig(GameObject temp_gameObject)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", iTween.EaseType.easeInCubic);
		hashtable.Add("time", 0.15f);
		hashtable.Add("oncomplete", "ChangeStarScaleAnimationToNormal");
		hashtable.Add("oncompletetarget", gameObject);
		hashtable.Add("oncompleteparams", temp_gameObject);
		hashtable.Add("scale", new Vector3(1.1f, 1.4f, 1f));
		iTween.ScaleTo(temp_gameObject, hashtable);
	}

	private void ChangeStarScaleAnimationToNormal(GameObject temp_gameObject)
	{
		iTween.ScaleTo(temp_gameObject, new Vector3(1.1f, 1.1f, 1f), 0.25f);
	}
}
