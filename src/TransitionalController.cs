/*
 * Fills the loading screen while the game scene loads: bean sprites in the equipped skin, a random
 * tip and a background music change. After a fixed 1.5-second pause, GameScene loads
 * asynchronously, and Unity switches to it when loading completes.
 */
using UnityEngine;
using System.Collections;

public class TransitionalController : MonoBehaviour
{
	
	public tk2dTextMesh hintText;
	
	public tk2dSprite[] beanSprite;
	
	string[] pictureName;
	
	AsyncOperation gameLevelScene;
	
	string[] hintString={"当蓄力剑闪耀着闪电时\n点击它！", "每日登陆都有奖励获赠\n不要错过哦! ","当道具升到最高等级时\n才能施展最强的作用!","炸弹豆兵炸不到公主的! ", "王的豆兵虽然强悍\n可是不要碰到墙壁和公主哦！", "点击切换道具\n发射最适合的豆兵！","豆兵数量有限哦\n一个都不能浪费！","可以在商店中购买你喜欢的豆兵！","勇士，你准备好了吗？"};
	
	// Use this for initialization
	void Start ()
	{
		ChoiceBean ();
		
		// Random.Range with integers excludes the upper bound, so every index from 0 to Length - 1
		// can be chosen.
		hintText.text=hintString[Random.Range(0,hintString.Length)];
		hintText.Commit ();
		
		BackgroundMusicController.Instance.ChangePosition ();
		
		StartCoroutine (loadScene ());
	}
	
	IEnumerator loadScene ()
	{
		// The pause keeps the tip on screen for at least 1.5 seconds, even when loading is fast.
		yield return new WaitForSeconds (1.5f);
		
		gameLevelScene = Application.LoadLevelAsync ("GameScene");
		
		// Yielding the operation resumes this coroutine only after GameScene has finished loading.
		yield return gameLevelScene;
	}
	
	/// <summary>
	/// Each skin lists seven sprite names. beanSprite is filled in order from that list, so it must
	/// hold at most seven sprites, and each name must exist in that sprite's collection.
	/// </summary>
	void ChoiceBean ()
	{
		switch (PlayerPrefsController.Instance.beanSkinType) {
			
		case BeanSkinType.bean:
			pictureName = new string[] {
				"bean_write0",
				"bean_green0",
				"bean_bluish0",
				"bean_blue0",
				"bean_purple0",
				"bean_red0",
				"bean_yellow0"
			};
			break;
		case BeanSkinType.ninja:
			pictureName = new string[] {
				"ninja_First0",
				"ninja_Second0",
				"ninja_Third0",
				"ninja_Fourth0",
				"ninja_Fifth0",
				"ninja_Sixth0",
				"ninja_Seventh0"
			};
			break;
		case BeanSkinType.pirates:
			pictureName = new string[] {
				"pirates_First0",
				"pirates_Second0",
				"pirates_Third0",
				"pirates_Fourth0",
				"pirates_Fifth0",
				"pirates_Sixth0",
				"pirates_Seventh0"
			};
			break;
		case BeanSkinType.hero:
			pictureName = new string[] {
				"hero_First0",
				"hero_Second0",
				"hero_Third0",
				"hero_Fourth0",
				"hero_Fifth0",
				"hero_Sixth0",
				"hero_Seventh0"
			};
			break;
		case BeanSkinType.monster:
			pictureName = new string[] {
				"monster_First0",
				"monster_Second0",
				"monster_Third0",
				"monster_Fourth0",
				"monster_Fifth0",
				"monster_Sixth0",
				"monster_Seventh0"
			};
			break;
		}
		
		for (int i=0; i<beanSprite.Length; i++) {
			beanSprite [i].spriteId = beanSprite [i].GetSpriteIdByName (pictureName [i]);
		}
	}
}
