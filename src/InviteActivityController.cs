/*
 * Lazily created singleton that owns the player's invite code and the bundled list of valid codes.
 * The first access to Instance restores the code from PlayerPrefs. On a fresh install it instead
 * loads the list from Resources, picks a random entry and saves it at once. MatchInviteCode
 * accepts any listed code except the player's own.
 */
using UnityEngine;
using LitJson;

public class InviteActivityController  {

	
	
	private const string Game_InviteCode = "Game_InviteCode";
	private const int Game_InviteCodeCount = 5000;
	
	private static InviteActivityController instance;
	
	public string game_inviteCodeStr;
	
	
	 public string[] game_inviteCodes = new string[Game_InviteCodeCount];

	public static InviteActivityController Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new InviteActivityController();
				instance.GetAllPrefs();
			}
			
			return instance;
		}
	}
	
	public void Init()
	{
		GetCodes();	
	}
	

	
	void GetAllPrefs()
	{
		if(PlayerPrefs.HasKey(Game_InviteCode))
		{
		 	 game_inviteCodeStr =  PlayerPrefs.GetString(Game_InviteCode);
			if(game_inviteCodeStr==null)
			{
				game_inviteCodeStr = GetInviteCode();
	     		SaveInviteCode(game_inviteCodeStr);
				Debug.Log(game_inviteCodeStr);
			}
		}
		else
		{
			game_inviteCodeStr = GetInviteCode();

			SaveInviteCode(game_inviteCodeStr);
		}
	}
	

	
	
	private string GetInviteCode()
	{
		GetCodes();
		
		if(game_inviteCodeStr==null)
		{
			
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to 4999.
			int temp_randomInt = Random.Range(0,Game_InviteCodeCount);
			
			 SaveInviteCode(game_inviteCodes[temp_randomInt]);
	     	return game_inviteCodes[temp_randomInt];
		}
		else
		{
			return game_inviteCodeStr;
		}
		

	}
	
	public void SaveInviteCode(string temp_code)
	{
		if(temp_code!=null)
		{
			game_inviteCodeStr = temp_code;
		 	PlayerPrefs.SetString(Game_InviteCode,game_inviteCodeStr);	
	
		}
		
	}
	
	void GetCodes()
	{
				Debug.Log("get codes");
		 TextAsset temp_InviteCode =   Resources.Load("InviteCode") as TextAsset; 
	
	     JsonData temp_jsonCode =  JsonMapper.ToObject(temp_InviteCode.text);
		// Entries fill slots from index 0 in JSON order, so the bundled list must hold no more
		// than Game_InviteCodeCount entries.
		for(int i=0;i<temp_jsonCode.Count;i++)
		{
			string temp_getCode = temp_jsonCode[i].ToString();
				game_inviteCodes[i] = temp_getCode;
				
		}
	}
	
	
	/// <summary>
	/// Only the stored key is removed; game_inviteCodeStr keeps its value until Instance is rebuilt
	/// on a later launch.
	/// </summary>
	public void ClearKey()
	{
		PlayerPrefs.DeleteKey(Game_InviteCode);
		
	}
	
	
	public bool MatchInviteCode(string inputCode)
	{
		bool flag = false;
		if(game_inviteCodes[0]==null)
		{
			GetCodes();
		}
		
		for(int i=0;i<Game_InviteCodeCount;i++)
		{
			if(game_inviteCodes[i] == inputCode)
			{
				// Example: with own code A and list entries A and B, input B returns true, while A
				// or any unlisted input returns false.
				if(game_inviteCodes[i] != game_inviteCodeStr)
				flag= true;
			}
		}
		return flag;
		
		
	}
}
