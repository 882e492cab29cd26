/*
 * Asset type holding the list of per-level GameLevelData records.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GataInfo : ScriptableObject {
	public List<GameLevelData> gameLevelData;
}
