/*
 * Per-level settings, serializable so Unity can store them in lists. The level-select screen reads
 * the three star score thresholds, checking three stars first.
 */
using UnityEngine;
[System.Serializable]
public class GameLevelData {
	public int circle;
	public int kind;
	public int times;
	public bool isAddBean;
	public int addBeanNumber;
	public int addBeanCondition;
	public int oneStarCondition;
	public int twoStarCondition;
	public int threeStarCondition;
	public int giveCoinByOneStar;
	public int giveCoinByTwoStar;
	public int giveCoinByThreeStar;
	public bool isAddStone;
	public int addStoneNumber;
	public bool isAddIce;
	public int addIceNumber;
}
