/*
 * Runs the daily login gift panel. HomeController passes the server date to ShowGiftView, which
 * compares it with the stored last login date. If the dates are equal, the button is disabled. If
 * the server date is the next day, the streak keeps its seals. Any other date resets the streak.
 * GiveGift pays the reward for the current streak position, greys the button, stops the home
 * screen's bouncing gift button and closes the panel half a second later.
 */
using UnityEngine;
using System.Collections;

public class GiftController : MonoBehaviour {

	public HomeController homeController;

	public tk2dUIItem giveButton;
	public tk2dUIItem closeButton;

	public tk2dSlicedSprite giveButtonSprite;
	/// <summary>
	/// Holds the date from the last ShowGiftView so GiveGift can record the claim against it.
	/// </summary>
	private string time_date;

	public GameObject[] sealArray;
	public AudioClip daily_gift_clip;
	private void OnEnable () {
		giveButton.OnClick += GiveGift;
		closeButton.OnClick += CloseEvent;
	}

	private void OnDisable () {
		giveButton.OnClick -= GiveGift;
		closeButton.OnClick -= CloseEvent;
	}

	public void ShowGiftView (string temp_date) {
		gameObject.SetActive(true);
		time_date = temp_date;
		foreach (var obj in sealArray) {
			obj.renderer.enabled = false;
		}
		if (temp_date == PlayerPrefsController.Instance.login_Date) {
			giveButton.enabled = false;
			giveButtonSprite.color = Color.gray;
			giveButtonSprite.spriteId = giveButtonSprite.GetSpriteIdByName("log_reward1");
			for (int i = 0; i < PlayerPrefsController.Instance.gift_times; i++) {
				sealArray[i].renderer.enabled = true;
			}
		} else {
			giveButton.enabled = true;
			giveButtonSprite.color = Color.white;
			giveButtonSprite.spriteId = giveButtonSprite.GetSpriteIdByName("log_reward");
			// The stored date is parsed and moved one day ahead in the same invariant MM/dd/yyyy
			// form, so a stored month end rolls to the first of the next month.
			string temp_Date = System.Convert.ToDateTime(PlayerPrefsController.Instance.login_Date, System.Globalization.CultureInfo.InvariantCulture).AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			if (temp_date == temp_Date) {
				for (int i = 0; i < PlayerPrefsController.Instance.gift_times; i++) {
					sealArray[i].renderer.enabled = true;
				}
			} else {
				// After the reset the seals stay hidden, since the loop above is skipped.
				PlayerPrefsController.Instance.ReSetGiftTimes();
			}
		}
	}

	private void GiveGift () {
		EffectMusicController.Instance.Play(daily_gift_clip);
		// gift_times is both the seal index and the reward key, so the seal appears before
		// SendGift runs. Positions 0–6 map to rewards, and a value outside them pays nothing.
		sealArray[PlayerPrefsController.Instance.gift_times].renderer.enabled = true;
		switch (PlayerPrefsController.Instance.gift_times) {
		case 0:
			PlayerPrefsController.Instance.SendGift(GiftType.coin, 20, time_date);
			break;
		case 1:
			PlayerPrefsController.Instance.SendGift(GiftType.coin, 40, time_date);
			break;
		case 2:
			PlayerPrefsController.Instance.SendGift(GiftType.chameleon, 1, time_date);
			break;
		case 3:
			PlayerPrefsController.Instance.SendGift(GiftType.bomb, 1, time_date);
			break;
		case 4:
			PlayerPrefsController.Instance.SendGift(GiftType.clear, 1, time_date);
			break;
		case 5:
			PlayerPrefsController.Instance.SendGift(GiftType.coin, 80, time_date);
			break;
		case 6:
			PlayerPrefsController.Instance.SendGift(GiftType.coin, 100, time_date);
			break;
		}
		giveButton.enabled = false;
		giveButtonSprite.color = Color.gray;
		giveButtonSprite.spriteId = giveButtonSprite.GetSpriteIdByName("log_reward1");
		homeController.StopJumpGiftButton();
		// The half-second delay leaves the new seal visible before the panel hides.
		StartCoroutine("CloseGift");
	}

	IEnumerator CloseGift () {
		yield return new WaitForSeconds(0.5f);
		CloseEvent();
	}

	private void CloseEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		gameObject.SetActive(false);
	}

	private void Start () {
	}
	private void Update () {
	
	}

}
