/*
 * Persistent singleton that builds dialogs from prefabs and starts their open animation. Setup
 * maps each eDialog value to a prefab under Resources/Dialog and to the name of the component to
 * attach. load instantiates the prefab, attaches the component and parents it under the manager,
 * then runs Init and OnCreate and deactivates the object. The OpenDialog overloads start the
 * returned dialog's Open coroutine, some of them gated by chance or by player progress.
 */
using UnityEngine;
using UnityEngine;
using System.Collections.Generic;

public class DialogManager  : MonoBehaviour {
	
	/// <summary>
	/// Holds the prefab name and component type name for one dialog; an empty component name makes
	/// load attach a plain DialogBase.
	/// </summary>
	private class DialogResourceInfo
	{ 
		public string ResourceName = string.Empty;
		public string ComponentName = string.Empty;
		public bool IsClearTransform = false;

		public DialogResourceInfo(string name)
		{
			ResourceName = name;
		}

		public DialogResourceInfo(string name, string component)
		{
			ResourceName = name;
			ComponentName = component;
		}

		public DialogResourceInfo(string name, string component, bool bClearTransform)
		{
			ResourceName = name;
			ComponentName = component;
			IsClearTransform = bClearTransform;
		}
	}

	public enum eDialog
	{
		Common,
		InputInvite,
		Levellock,
		ShareInvite,
		BuyEnery,
		FirstBuy,
		ToolsBuy,
		HappyBuy,
	}
	
	private static DialogManager instance;
	private Dictionary<eDialog, DialogResourceInfo>	DialogNameTable;
	
	public static  DialogManager Instance
	{
		get
		{
			if (instance == null)
			{
				// Prefers a manager already in the scene; otherwise it creates one, whose Awake
				// registers it and makes it persistent.
				instance = (DialogManager) FindObjectOfType(typeof(DialogManager));
				if (instance == null)
				{
					instance = new GameObject("DialogManager").AddComponent<DialogManager>();
				}
			}
			
			return instance;
		}
	}
	
	void Awake()
	{
		
		Debug.Log("awake+++++++");
			// The first manager wins and survives scene loads, along with the dialogs parented
			// under it; later duplicates destroy themselves before Setup.
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
			}
			else if (instance != this)
			{
				Destroy(gameObject);
				return;
			}
		
		Setup();
	}
	
	
	
	void Setup()
	{
		Dictionary<eDialog, DialogResourceInfo> names = new Dictionary<eDialog, DialogResourceInfo>();

		names.Add(eDialog.Common, new DialogResourceInfo("DialogCommon", "DialogCommon"));
		names.Add(eDialog.ShareInvite, new DialogResourceInfo("DialogShareInvite", "DialogShareInvite"));
		names.Add(eDialog.Levellock, new DialogResourceInfo("DialogLevelLock", "DialogLevelLock"));
		names.Add(eDialog.InputInvite, new DialogResourceInfo("DialogInputInvite", "DialogInputInvite"));
		names.Add(eDialog.BuyEnery, new DialogResourceInfo("DialogBuyEnery", "DialogBuyEnergy"));
		names.Add(eDialog.FirstBuy, new DialogResourceInfo("DialogFirstBuy", "DialogFirstBuy"));
		names.Add(eDialog.ToolsBuy, new DialogResourceInfo("DialogToolsBuy", "DialogToolsBuy"));
		names.Add(eDialog.HappyBuy, new DialogResourceInfo("DialogHappyBuy", "DialogHappyBuy"));
				
		DialogNameTable = names;
	}
	
	public void OpenDialog(eDialog dialogType)
	{
		DialogBase temp_dialog = load(dialogType);
		// The coroutine runs on the manager because load leaves the dialog object inactive.
		StartCoroutine(temp_dialog.Open());
	}
	
	public void OpenDialog(eDialog dialogType, float rate){
		if(dialogType == eDialog.FirstBuy
			||
			dialogType == eDialog.HappyBuy
			||
			dialogType == eDialog.ToolsBuy){
			// Purchase offers stay hidden until the player has passed at least 8 levels.
			if(PlayerPrefsController.Instance.GetPassLevelNum() < 8)
				return;
		}
		float num = Random.Range(0.0f, 1.0f);
		// The float Random.Range includes both ends, so a rate of 0.3 opens on about 30% of calls
		// and a rate of 1 always opens.
		if(num <= rate)
			OpenDialog(dialogType);
	}

	public void OpenDialog(eDialog dialogType, float rate, float posZ){
		float num = Random.Range(0.0f, 1.0f);
		if(num <= rate){
			DialogBase temp_dialog = load(dialogType);
			temp_dialog.transform.SetLocalPositionZ(posZ);
			StartCoroutine(temp_dialog.Open());
		}
	}

	public DialogBase load(eDialog dialogType)
	{
		DialogResourceInfo temp_dialogResourceInfo = DialogNameTable[dialogType];
		
		
		// The prefab must exist at Resources/Dialog/ResourceName, and every eDialog value must be
		// in the table or the lookup throws.
		GameObject temp_pref = Resources.Load("Dialog/" + temp_dialogResourceInfo.ResourceName) as GameObject;
		GameObject temp_dialogObj = Instantiate(temp_pref) as GameObject;
		
		if(temp_dialogResourceInfo.ComponentName.Length>0)
		{
			 // The string overload of AddComponent resolves the type by class name, so
			 // ComponentName must match a DialogBase subclass exactly.
			 temp_dialogObj.AddComponent(temp_dialogResourceInfo.ComponentName);
		}
		else
		{
			 temp_dialogObj.AddComponent<DialogBase>();	
		}
		
		Utility.SetParent(temp_dialogObj, transform, false);

		DialogBase temp_dialogBase =   temp_dialogObj.GetComponent<DialogBase>();
		
		temp_dialogBase.Init();
		
		temp_dialogBase.OnCreate();
		
		temp_dialogObj.SetActive(false);
		
		return temp_dialogBase;
		
	}
	

	void Update()
	{
	}
}
