/*
 * Lazy singleton that loads the level list from the GataInfo resource on first access.
 * currentGameLevel starts at 60 until something changes it.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class GameDataController
{
	private static GameDataController instance;

	public List<GameLevelData> gameLevelData;
	public int currentGameLevel = 60;

	public static GameDataController Instance {
		get {
			if (instance == null) {
				instance = new GameDataController ();
				instance.GetAllData ();
			}
			return instance;
		}
	}

	void GetAllData ()
	{
		GataInfo temp_gataInfo = Resources.Load ("GataInfo")as GataInfo;
		
		gameLevelData = temp_gataInfo.gameLevelData;
		
	}


}
