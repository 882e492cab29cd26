/*
 * Pressed-state feedback for a tk2d button: the optional SpriteDown child is shown while the item
 * is held down and hidden on release.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour {

	private Transform spritedown;
	private tk2dUIItem buttonUIItem;
	
	private bool isHasDown =false;
	
	
/// <summary>
/// Awake runs before OnEnable, so buttonUIItem is set before the handlers subscribe.
/// </summary>
void Awake()
	{
		spritedown = transform.FindChild("SpriteDown");
		if(spritedown)
		{
			isHasDown = true;
		}
		
		buttonUIItem = GetComponent<tk2dUIItem>();
	}
	
	void OnEnable()
	{
		buttonUIItem.OnDown += HandleDown;
		
		buttonUIItem.OnUp += HandleUp;
	}
	
	void OnDisable()
	{
		buttonUIItem.OnDown -= HandleDown;
		
		buttonUIItem.OnUp -= HandleUp;
		
		
	}
	
	void HandleDown()
	{
		if(isHasDown)
		{
			spritedown.gameObject.SetActive(true);

		Debug.Log(transform.name);
		}
	}
	
	void HandleUp()
	{
		if(isHasDown)
		{
			spritedown.gameObject.SetActive(false);
		}	
	}
	
}
