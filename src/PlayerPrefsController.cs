/*
 * Keeps the player's saved progress in Unity PlayerPrefs and mirrors each stored value in a public
 * field. The singleton Instance builds the object once, and GetAllPrefs loads every key, writing a
 * default for any key not yet stored, so the fields are filled after first access. Each method
 * that changes a field writes the same key straight away, which keeps memory and storage in step.
 * Most purchase and use paths also call UmengController.Instance while changing counts. Scores,
 * stars and unlock checks read their thresholds from GameDataController.Instance.gameLevelData, so
 * that data must be loaded before Instance is first touched.
 */
using UnityEngine;
using System;

public class PlayerPrefsController
{
    /// <summary>
    /// These strings are the stored key names; changing one leaves the old saved value unread and
    /// starts that setting from its default.
    /// </summary>
    const string Game_Coin = "Game_Coin";
    const string Game_BGMusicState = "Game_BGMusicState";
    const string Game_SoundEffectState = "Game_SoundEffectState";

    const string Game_Props_ExchangeCount = "Game_Props_ExchangeCount";
    const string Game_Props_ChameleonCount = "Game_Props_ChameleonCount";
    const string Game_Props_BombCount = "Game_Props_BombCount";
    const string Game_Props_ClearCount = "Game_Props_ClearCount";
    const string Game_Props_BombGrade = "Game_Props_BombGrade";
    const string Game_Props_ClearGrade = "Game_Props_ClearGrade";

    const string Game_Skins_Bean = "Game_Skins_Bean";
    const string Game_Skins_Ninja = "Game_Skins_Ninja";
    const string Game_Skins_Pirates = "Game_Skins_Pirates";
    /// <summary>
    /// The stored key spells "hero" in lowercase, unlike the constant's name; it must stay exactly
    /// this text to keep reading existing saves.
    /// </summary>
    const string Game_Skins_Hero = "Game_Skins_hero";
    const string Game_Skins_Monster = "Game_Skins_Monster";
    const string Game_Skins_Type = "Game_Skins_Type";

    const string Game_Power = "Game_Power";
    /// <summary>
    /// Used as a prefix: level i is stored under this text plus the index, so the first level's key
    /// is "Game_Level_Score0".
    /// </summary>
    const string Game_Level_Score = "Game_Level_Score";
    const string Game_Login_Date = "Game_Login_Date";
    const string Game_Gift_Times = "Game_Gift_Times";
    const string Game_IsNew = "Game_IsNew";       
    const string Game_IsFirstBuy = "Game_IsFirstBuy";
    const string Game_IsFirstHome = "Game_IsFirstHome";  //判读是否是第一次回到主界面
      
    /// <summary>
    /// Public fields mirror the stored values; assigning one directly changes only memory, and
    /// storage follows only when a method here writes the key.
    /// </summary>
    public int coin;

    public int props_exchangeCount;
    public int props_chameleonCount;
    public int props_bombCount;
    public int props_clearCount;
    public int props_bombGrade;
    public int props_clearGrade;

    public int power;
    /// <summary>
    /// One best score per level, indexed from 0 and sized from the level data count when prefs are
    /// loaded.
    /// </summary>
    public int[] level_Score;
    public int gift_times;
    public string login_Date;
    /// <summary>
    /// Flags such as isNew, isFirstHome, isFirstBuy and the skin fields hold the strings "true" or
    /// "false"; the checks in this class compare that exact text.
    /// </summary>
    public string isNew;

    public string skins_bean;
    public string skins_ninja;
    public string skins_pirates;
    public string skins_hero;
    public string skins_monster;
    public string isFirstBuy;

    /// <summary>
    /// Enum fields are stored as their int values, so reordering BeanSkinType or AudioState members
    /// changes what saved numbers mean.
    /// </summary>
    public BeanSkinType beanSkinType;
    public AudioState bgMusicState;
    public AudioState soundEffectState;
    public string isFirstHome;

    static PlayerPrefsController instance;
    public static PlayerPrefsController Instance
    {
        get
        {
            // The object is created on first access and filled from storage at once; every later
            // call returns that same object.
            if (instance == null)
            {
                instance = new PlayerPrefsController();
                instance.GetAllPrefs();
            }
            return instance;
        }
    }


    /// <summary>
    /// For each key, reads the saved value if present, otherwise picks a default and writes it so
    /// the key exists from then on. Defaults are 100 coins, 5 of each prop, bomb grade 1, clear
    /// grade 0, both audio states on, power 0, and only the bean skin owned and selected.
    /// </summary>
    void GetAllPrefs()
    {
		if (PlayerPrefs.HasKey (Game_Gift_Times)) {
			gift_times = PlayerPrefs.GetInt (Game_Gift_Times);
		} else {
			gift_times = 0;
			PlayerPrefs.SetInt (Game_Gift_Times, gift_times);
		}

		if (PlayerPrefs.HasKey (Game_IsNew)) {
			isNew = PlayerPrefs.GetString (Game_IsNew);
		} else {
			isNew = "true";
			PlayerPrefs.SetString (Game_IsNew, isNew);
		}

        if (PlayerPrefs.HasKey(Game_IsFirstHome))
        {
            isFirstHome = PlayerPrefs.GetString(Game_IsFirstHome);
        }
        else
        {
            isFirstHome = "true";
            PlayerPrefs.SetString(Game_IsFirstHome, isFirstHome);
        }

        if (PlayerPrefs.HasKey (Game_Login_Date)) {
			login_Date = PlayerPrefs.GetString (Game_Login_Date);
		} else {
			// On a fresh install the login date starts one day before today, formatted with the
			// invariant culture so the stored text keeps the "MM/dd/yyyy" shape whatever the
			// device locale.
			login_Date = DateTime.Today.AddDays (-1).ToString ("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
			PlayerPrefs.SetString (Game_Login_Date, login_Date);
		}

        if (PlayerPrefs.HasKey(Game_Coin))
        {
            coin = PlayerPrefs.GetInt(Game_Coin);
        }
        else
        {
            coin = 100;
            PlayerPrefs.SetInt(Game_Coin, coin);
        }

        if (PlayerPrefs.HasKey(Game_BGMusicState))
        {
            bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
        }
        else
        {
            bgMusicState = AudioState.turnOn;
            PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);
        }
        if (PlayerPrefs.HasKey(Game_SoundEffectState))
        {
            soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);
        }
        else
        {
            soundEffectState = AudioState.turnOn;
            PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
        }


        if (PlayerPrefs.HasKey(Game_Props_ExchangeCount))
        {
            props_exchangeCount = PlayerPrefs.GetInt(Game_Props_ExchangeCount);
        }
        else
        {
            props_exchangeCount = 5;
            PlayerPrefs.SetInt(Game_Props_ExchangeCount, props_exchangeCount);
        }
        if (PlayerPrefs.HasKey(Game_Props_ChameleonCount))
        {
            props_chameleonCount = PlayerPrefs.GetInt(Game_Props_ChameleonCount);
        }
        else
        {
            props_chameleonCount =5;
            PlayerPrefs.SetInt(Game_Props_ChameleonCount, props_chameleonCount);
        }
        if (PlayerPrefs.HasKey(Game_Props_BombCount))
        {
            props_bombCount = PlayerPrefs.GetInt(Game_Props_BombCount);
        }
        else
        {
            props_bombCount = 5;
            PlayerPrefs.SetInt(Game_Props_BombCount, props_bombCount);
        }
        if (PlayerPrefs.HasKey(Game_Props_ClearCount))
        {
            props_clearCount = PlayerPrefs.GetInt(Game_Props_ClearCount);
        }
        else
        {
            props_clearCount = 5;
            PlayerPrefs.SetInt(Game_Props_ClearCount, props_clearCount);
        }
        if (PlayerPrefs.HasKey(Game_Props_BombGrade))
        {
            props_bombGrade = PlayerPrefs.GetInt(Game_Props_BombGrade);
        }
        else
        {
            props_bombGrade = 1;
            PlayerPrefs.SetInt(Game_Props_BombGrade, props_bombGrade);
        }
        if (PlayerPrefs.HasKey(Game_Props_ClearGrade))
        {
            props_clearGrade = PlayerPrefs.GetInt(Game_Props_ClearGrade);
        }
        else
        {
            props_clearGrade = 0;
            PlayerPrefs.SetInt(Game_Props_ClearGrade, props_clearGrade);
        }
        if (PlayerPrefs.HasKey(Game_Power))
        {
            power = PlayerPrefs.GetInt(Game_Power);
        }
        else
        {
            power = 0;
            PlayerPrefs.SetInt(Game_Power, power);
        }

        // The length follows gameLevelData.Count at this moment, so the level data must already be
        // loaded; a level added later gets a 0 score and a new key on the next load.
        level_Score = new int[GameDataController.Instance.gameLevelData.Count];
        // Each missing per-level key is written as 0, so after this loop every level index below
        // the array length has a stored key.
        for (int i = 0; i < level_Score.Length;i++ )
        {
            if (PlayerPrefs.HasKey(Game_Level_Score + i))
            {
                level_Score[i] = PlayerPrefs.GetInt(Game_Level_Score + i);
            }
            else
            {
                level_Score[i] = 0;
                PlayerPrefs.SetInt(Game_Level_Score + i, level_Score[i]);
            }
        }

        if (PlayerPrefs.HasKey(Game_Skins_Type))
        {
            beanSkinType = (BeanSkinType)PlayerPrefs.GetInt(Game_Skins_Type);
        }
        else
        {
            beanSkinType = BeanSkinType.bean;
            PlayerPrefs.SetInt(Game_Skins_Type, (int)beanSkinType);
        }
        if (PlayerPrefs.HasKey(Game_Skins_Bean))
        {
            skins_bean = PlayerPrefs.GetString(Game_Skins_Bean);
        }
        else
        {
            skins_bean = "true";
            PlayerPrefs.SetString(Game_Skins_Bean, skins_bean);
        }
        if (PlayerPrefs.HasKey(Game_Skins_Ninja))
        {
            skins_ninja = PlayerPrefs.GetString(Game_Skins_Ninja);
        }
        else
        {
            skins_ninja = "false";
            PlayerPrefs.SetString(Game_Skins_Ninja, skins_ninja);
        }
        if (PlayerPrefs.HasKey(Game_Skins_Pirates))
        {
            skins_pirates = PlayerPrefs.GetString(Game_Skins_Pirates);
        }
        else
        {
            skins_pirates = "false";
            PlayerPrefs.SetString(Game_Skins_Pirates, skins_pirates);
        }
        if (PlayerPrefs.HasKey(Game_Skins_Hero))
        {
            skins_hero = PlayerPrefs.GetString(Game_Skins_Hero);
        }
        else
        {
            skins_hero = "false";
            PlayerPrefs.SetString(Game_Skins_Hero, skins_hero);
        }

        if (PlayerPrefs.HasKey(Game_Skins_Monster))
        {
            skins_monster = PlayerPrefs.GetString(Game_Skins_Monster);
        }
        else
        {
            skins_monster = "false";
            PlayerPrefs.SetString(Game_Skins_Monster, skins_monster);
        }

        if (PlayerPrefs.HasKey(Game_IsFirstBuy))
        {
            isFirstBuy = PlayerPrefs.GetString(Game_IsFirstBuy);
        }
        else
        {
            isFirstBuy = "false";
            PlayerPrefs.SetString(Game_IsFirstBuy, isFirstBuy);
        }
    }

    public void ClearLevelData()
    {
        // For each of the first 80 level indexes that already has a key, sets both the stored and
        // in-memory score to that level's three-star threshold; indexes without a key are skipped.
        // An index past the end of level_Score or gameLevelData throws.
        for (int i = 0; i < 80; i++)
        {
            if (PlayerPrefs.HasKey(Game_Level_Score + i))
            {
                PlayerPrefs.SetInt(Game_Level_Score + i, GameDataController.Instance.gameLevelData[i].threeStarCondition);
                level_Score[i] = GameDataController.Instance.gameLevelData[i].threeStarCondition;
            }
        }
    }

    //获取最小通关未通过的关卡数
    public int GetPassLevelNum()
    {
        // Returns the 1-based number of the first level whose score is 0 or less, or 0 when every
        // level has a positive score. Example: scores {500, 300, 0, 0} give 3.
        int returnValue = 0;
        for (int i = 0; i < level_Score.Length; i++)
        {
            if (level_Score[i] <= 0)
            {
                returnValue = i + 1;
                break;
            }
        }
        return returnValue;
    }

    //判断是否对关卡解锁
    public bool CheckUnLockByStars(int levelNum)
    {
        // Only a levelNum that is a multiple of 10 is gated; it is unlocked when all ten levels of
        // the previous block reach their three-star threshold. Example: levelNum 20 checks indexes
        // 10 to 19, while 25 returns true at once.
        bool returnValue = true;
        // Integer division gives the block number: 25 / 10 is 2, and levels 0 to 9 give 0.
        int x = levelNum / 10;
        for (int i = (x - 1) * 10; i < 10 * x; i++)
        {
            // For levelNum below 10, x is 0 and the loop starts at -10, so the first pass returns
            // true without reading any score.
            if (i < 0)
            {
                returnValue = true;
                break;
            }
            // When levelNum is not a multiple of ten, x * 10 is below it, so the first pass
            // returns true.
            if (x * 10 < levelNum)
            {
                returnValue = true;
                break;
            }
            // No break here, so the loop checks all ten levels; a single level below its threshold
            // is enough to make the result false.
            if (level_Score[i] < GameDataController.Instance.gameLevelData[i].threeStarCondition)
            {
                returnValue = false;
            }
        }
        return returnValue;
    }

    //获得总星数
    public int GetCurrentStars()
    {
        // Adds the 0 to 3 stars of every level, so the total is at most three times the level
        // count.
        int returnValue = 0;
        for (int i = 0; i < level_Score.Length; i++)
        {
            returnValue = returnValue + GetStarsByLevelIndex(i);
        }
        return returnValue;
    }

    //根据关卡数得到关卡星
    private int GetStarsByLevelIndex(int levelIndex)
    {
        int returnValue = 0;
        // Thresholds are tested from highest to lowest, so a score meeting the three-star
        // condition gets 3 even though it also meets the lower ones.
        if (level_Score[levelIndex] >= GameDataController.Instance.gameLevelData[levelIndex].threeStarCondition)
        {
            returnValue = 3;
        }
        else if (level_Score[levelIndex] >= GameDataController.Instance.gameLevelData[levelIndex].twoStarCondition)
        {
            returnValue = 2;
        }
        else if (level_Score[levelIndex] >= GameDataController.Instance.gameLevelData[levelIndex].oneStarCondition)
        {
            returnValue = 1;
        }
        else
        {
            returnValue = 0;
        }
        return returnValue;
    }

    //修改为老玩家
    public void ChangeToOldUser()
    {
        // Writes at once so the returning-player state survives a restart.
        isNew = "false";
        PlayerPrefs.SetString(Game_IsNew, isNew);
    }

    //更改为非第一次回到主界面，即第二玩家
    public void ChangeToSecondPlayer()
    {
        // Stored as text, like the other flags, and persisted immediately.
        isFirstHome = "false";
        PlayerPrefs.SetString(Game_IsFirstHome, isFirstHome);
    }

    //改变背景音乐状态
    public void ChangeBgMusicState()
    {
        // Flips between the two states; any other value falls into the else branch and becomes
        // turnOn.
        if(bgMusicState ==AudioState.turnOn)
        {
            bgMusicState = AudioState.turnOff;
        }
        else
        {
            bgMusicState = AudioState.turnOn;
        }
        // The new state is stored before the music controller is told to re-check, so that check
        // sees the updated value.
        PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);
        BackgroundMusicController.Instance.CheckBGMusciState();
    }

    //改变音效状态
    public void ChangeSoundEffectState()
    {
        // Same toggle as the background music, applied to sound effects.
        if (soundEffectState == AudioState.turnOn)
        {
            soundEffectState = AudioState.turnOff;
        }
        else
        {
            soundEffectState = AudioState.turnOn;
        }
        PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
        EffectMusicController.Instance.CheckSoundEffectState();
    }

    //设置关卡最终分数
    public bool SetLevelScore(int temp_score)
    {
        bool returnvalue = false;
        // The score is filed under the level currently being played, which must be a valid index
        // into level_Score.
        int tempLevel = GameDataController.Instance.currentGameLevel;
        // Only a strictly higher score replaces the stored one. The return value says whether it
        // was a new best, so an equal score returns false.
        if (temp_score > level_Score[tempLevel])
        {
            level_Score[tempLevel] = temp_score;
            PlayerPrefs.SetInt(Game_Level_Score + tempLevel, temp_score);
            returnvalue = true;
        }
        return returnvalue;
     }

    //设置角色能量值
    public void SetPower(int temp_power)
    {
        // Overwrites the stored power with the given value; there is no range check.
        power = temp_power;
        PlayerPrefs.SetInt(Game_Power, power);
    }

    //使用交换道具
    public void UseExchange()
    {
        // A prop is used only when its count is positive. At 0 it logs an error and leaves the
        // count unchanged, and since there is no return value the caller can't tell which
        // happened.
        if (props_exchangeCount > 0)
        {
            UmengController.Instance.UseProps("Props_Exchange",10);
            props_exchangeCount = props_exchangeCount - 1;
            PlayerPrefs.SetInt(Game_Props_ExchangeCount, props_exchangeCount);
        }
        else
        {
            Debug.LogError("the exchange props is empty");
        }
    }
    //使用变色道具
    public void UseChameleon()
    {
        if (props_chameleonCount > 0)
        {
            UmengController.Instance.UseProps("Props_Chameleon", 50);
            props_chameleonCount = props_chameleonCount - 1;
            PlayerPrefs.SetInt(Game_Props_ChameleonCount, props_chameleonCount);
        }
        else
        {
            Debug.LogError("the chameleon props is empty");
        }
    }
    //使用爆炸道具
    public void UseBomb()
    {
        if (props_bombCount > 0)
        {
            // The value passed matches BuyBomb's unit price, 60 + grade * 10, so grade 1 gives 70.
            UmengController.Instance.UseProps("Props_Bomb", 60 + props_bombGrade * 10);
            props_bombCount = props_bombCount - 1;
            PlayerPrefs.SetInt(Game_Props_BombCount, props_bombCount);
        }
        else
        {
            Debug.LogError("the bomb props is empty");
        }
    }
    //使用消除道具
    public void UseClear()
    {
        if (props_clearCount > 0)
        {
            // Mirrors BuyClear's unit price, 80 + grade * 10, so grade 0 gives 80.
            UmengController.Instance.UseProps("Props_Clear", 80 + props_clearGrade * 10);
            props_clearCount = props_clearCount - 1;
            PlayerPrefs.SetInt(Game_Props_ClearCount, props_clearCount);
        }
        else
        {
            Debug.LogError("the clear props is empty");
        }
    }

    //返还变色道具
    public void GiveBackChameleon()
    {     
        // Adds one back with no upper limit; the other give-back methods do the same for their
        // props.
        props_chameleonCount = props_chameleonCount + 1;            
        PlayerPrefs.SetInt(Game_Props_ChameleonCount, props_chameleonCount);      
    }

    //返还爆炸道具
    public void GiveBackBomb()
    {
        props_bombCount = props_bombCount + 1;
        PlayerPrefs.SetInt(Game_Props_BombCount, props_bombCount);
    }

    //返还消除道具
    public void GiveBackClear()
    {
        props_clearCount = props_clearCount + 1;
        PlayerPrefs.SetInt(Game_Props_ClearCount, props_clearCount);
    }

    //购买交换道具
    public bool BuyExchange(int temp_num = 1)
    {
        bool returnValue = false;

        // Each unit costs 10 coins, so three units need and spend 30. The count and coins change
        // and are stored only when the balance covers the cost; otherwise everything stays as it
        // was and the method returns false.
        if (coin >= 10 * temp_num)
        {
            UmengController.Instance.Buy("Props_Exchange", 10 * temp_num);
            props_exchangeCount = props_exchangeCount + temp_num;
            coin = coin - 10 * temp_num;
            PlayerPrefs.SetInt(Game_Props_ExchangeCount, props_exchangeCount);
            PlayerPrefs.SetInt(Game_Coin, coin);
            returnValue = true;
        }
        return returnValue;
    }

    //增加交换道具
    public void AddExchange(int count)
    {
        // Adds without spending coins or checking the sign, so a negative count lowers the total.
        props_exchangeCount = props_exchangeCount + count;
        PlayerPrefs.SetInt(Game_Props_ExchangeCount, props_exchangeCount);
    }

    //购买变色道具
    public bool BuyChameleon(int temp_num = 1)
    {
        bool returnValue = false;

        // 50 coins per unit; two units cost 100.
        if (coin >= 50 * temp_num)
        {
            UmengController.Instance.Buy("Props_Chameleon", 50 * temp_num);
            props_chameleonCount = props_chameleonCount + temp_num;
            coin = coin - 50 * temp_num;
            PlayerPrefs.SetInt(Game_Props_ChameleonCount, props_chameleonCount);
            PlayerPrefs.SetInt(Game_Coin, coin);
            returnValue = true;
        }
        return returnValue;
    }

    //增加变色道具
    public void AddChameleon(int count)
    {
        props_chameleonCount = props_chameleonCount + count;
        PlayerPrefs.SetInt(Game_Props_ChameleonCount, props_chameleonCount);
    }

    //购买爆炸道具
    public bool BuyBomb(int temp_num = 1)
    {
        bool returnValue = false;
        // The price rises with the bomb grade: at grade 2, two bombs cost (60 + 20) * 2 = 160.
        int temp_cost = (60 + props_bombGrade * 10) * temp_num;
        if (coin >= temp_cost)
        {
            UmengController.Instance.Buy("Props_Bomb", temp_cost);
            props_bombCount = props_bombCount + temp_num;
            coin = coin - temp_cost;
            PlayerPrefs.SetInt(Game_Props_BombCount, props_bombCount);
            PlayerPrefs.SetInt(Game_Coin, coin);
            returnValue = true;
        }
        return returnValue;
    }

    //增加爆炸道具
    public void AddBomb(int count)
    {
        props_bombCount = props_bombCount + count;
        PlayerPrefs.SetInt(Game_Props_BombCount, props_bombCount);
    }

    //购买消除道具
    public bool BuyClear(int temp_num = 1)
    {
        bool returnValue = false;
        // At clear grade 0 each unit costs 80; at grade 3 it is 110.
        int temp_cost = (80 + props_clearGrade * 10) * temp_num;
        if (coin >= temp_cost)
        {
            UmengController.Instance.Buy("Props_Clear", temp_cost);
            props_clearCount = props_clearCount + temp_num;
            coin = coin - temp_cost;
            PlayerPrefs.SetInt(Game_Props_ClearCount, props_clearCount);
            PlayerPrefs.SetInt(Game_Coin, coin);
            returnValue = true;
        }
        return returnValue;
    }


    //增加消除道具
    public void AddClear(int count)
    {
        props_clearCount = props_clearCount + count;
        PlayerPrefs.SetInt(Game_Props_ClearCount, props_clearCount);
    }

    //购买生命值
    public void BuyBeans(int temp_coin)
    {
        // The balance is not checked before subtracting, so the caller must make sure the player
        // can afford the amount.
        UmengController.Instance.Buy("bean_Revive", temp_coin);
        UmengController.Instance.UseProps("bean_Revive", temp_coin);
        coin = coin - temp_coin;
        PlayerPrefs.SetInt(Game_Coin, coin);
    }

    //升级爆炸道具
    public bool UpdateBomb()
    {
        bool returnValue = false;
        Debug.Log("props_bombGrade" + props_bombGrade);
        Debug.Log("Mathf.Pow(2,props_bombGrade) * 100" + Mathf.Pow(2, props_bombGrade) * 100);
        // Upgrade cost is 100 * 2^grade: from the default grade 1 it costs 200, then 400, and no
        // upgrade is offered once the grade reaches 3. The float result is compared directly and
        // truncated to int for the charge.
        if (coin >= Mathf.Pow(2,props_bombGrade) * 100 && props_bombGrade < 3 )
        {
            UmengController.Instance.Buy("Props_BombGrade", (int)Mathf.Pow(2, props_bombGrade) * 100);
            coin = coin - (int)Mathf.Pow(2, props_bombGrade) * 100;
            props_bombGrade = props_bombGrade + 1;
            PlayerPrefs.SetInt(Game_Props_BombGrade, props_bombGrade);
            PlayerPrefs.SetInt(Game_Coin, coin);
            returnValue = true;
        }
        return returnValue;
    }
    //升级消除道具
    public bool UpdateClear()
    {
        bool returnValue = false;
        // Starting at grade 0, the five upgrades cost 100, 200, 400, 800 and 1600, a total of 3100
        // coins, and the grade stops at 5.
        if (coin >= Mathf.Pow(2, props_clearGrade) * 100 && props_clearGrade < 5)
        {
            UmengController.Instance.Buy("Props_ClearGrade", (int)Mathf.Pow(2, props_clearGrade) * 100);
            coin = coin - (int)Mathf.Pow(2, props_clearGrade) * 100;
            props_clearGrade = props_clearGrade + 1;
            PlayerPrefs.SetInt(Game_Props_ClearGrade, props_clearGrade);
            PlayerPrefs.SetInt(Game_Coin, coin);
            returnValue = true;
        }
        return returnValue;
    }

    //增加金币
    public void AddCoin(int temp_coin)
    {
        // Coins earned in play; there is no cap and no sign check.
        UmengController.Instance.BonusCoin(temp_coin, Umeng.GA.BonusSource.Game);
        coin = coin + temp_coin;
        PlayerPrefs.SetInt(Game_Coin, coin);
    }

    //购买金币
    public void BuyCoin(int temp_coin,double money)
    {
        // The cash amount is only passed on to the analytics call; the coin total gains just
        // temp_coin.
        UmengController.Instance.PayCashForCoin(money, temp_coin);
        coin = coin + temp_coin;
        PlayerPrefs.SetInt(Game_Coin, coin);
    }
    public void FirstBuyCoin(int temp_coin, double money)
    {
        UmengController.Instance.PayCashForCoin(money, temp_coin);
        coin = coin + temp_coin;
        PlayerPrefs.SetInt(Game_Coin, coin);
        // After the first purchase the flag reads "true", which is the opposite of its stored
        // default "false".
        isFirstBuy = "true";
        PlayerPrefs.SetString(Game_IsFirstBuy, isFirstBuy);
    }

    //获取每日签到礼物
    public void SendGift(GiftType giftType, int number , string temp_date)
    {
        // Applies a daily gift of the given type and amount. Any other enum value adds nothing but
        // still advances the gift counter and stores the login date.
        switch (giftType)
        {
            case GiftType.coin:
                UmengController.Instance.BonusCoin(number, Umeng.GA.BonusSource.Player);
                coin = coin + number;
                PlayerPrefs.SetInt(Game_Coin, coin);
                break;
            case GiftType.chameleon:
                // For prop gifts the analytics call receives only the prop name, while the count
                // still grows by number.
                UmengController.Instance.BonusProps("Props_Chameleon", Umeng.GA.BonusSource.Player);
                props_chameleonCount = props_chameleonCount + number;
                PlayerPrefs.SetInt(Game_Props_ChameleonCount, props_chameleonCount);
                break;
            case GiftType.bomb:
                UmengController.Instance.BonusProps("Props_Bomb", Umeng.GA.BonusSource.Player);
                props_bombCount = props_bombCount + number;
                PlayerPrefs.SetInt(Game_Props_BombCount, props_bombCount);
                break;
            case GiftType.clear:
                UmengController.Instance.BonusProps("Props_Clear", Umeng.GA.BonusSource.Player);
                props_clearCount = props_clearCount + number;
                PlayerPrefs.SetInt(Game_Props_ClearCount, props_clearCount);
                break;

            default:
                break;
        }
        // The counter runs through 0 to 6: after the seventh gift, 6 becomes 7 and is reset to 0.
        gift_times = gift_times + 1;
        if (gift_times == 7)
        {
            gift_times = 0;
        }
        PlayerPrefs.SetInt(Game_Gift_Times, gift_times);
        // The caller supplies the date text, so it should use the same "MM/dd/yyyy" invariant
        // format written at first load if it is to be compared later.
        login_Date = temp_date;
        PlayerPrefs.SetString(Game_Login_Date, login_Date);
    }

    //重设礼物次数
    public void ReSetGiftTimes()
    {
        // Resets only the gift counter; the stored login date is left unchanged.
        gift_times = 0;
        PlayerPrefs.SetInt(Game_Gift_Times, gift_times);
    }

    //获取皮肤
    public void GetSkin()
    {
        // Unlocks the first unowned skin in a fixed order (bean, ninja, pirates, hero, monster)
        // and stops after one. Nothing changes when all are owned or when a flag holds text other
        // than "false".
        if (skins_bean == "false")
        {
            skins_bean = "true";
            PlayerPrefs.SetString(Game_Skins_Bean, skins_bean);
            return;
        }
        if (skins_ninja == "false")
        {
            skins_ninja = "true";
            PlayerPrefs.SetString(Game_Skins_Ninja, skins_ninja);
            return;
        }
        if (skins_pirates == "false")
        {
            skins_pirates = "true";
            PlayerPrefs.SetString(Game_Skins_Pirates, skins_pirates);
            return;
        }
        if (skins_hero == "false")
        {
            skins_hero = "true";
            PlayerPrefs.SetString(Game_Skins_Hero, skins_hero);
            return;
        }
        if (skins_monster == "false")
        {
            skins_monster = "true";
            PlayerPrefs.SetString(Game_Skins_Monster, skins_monster);
            return;
        }
    }

    //是否购买皮肤
    public bool BuySkin(BeanSkinType temp_skinType)
    {
        bool returnValue = false;
        // Prices are 600 for bean and ninja, 700 for pirates, 800 for hero and 1000 for monster.
        // The balance is checked before ownership, so an owned skin returns true without charging,
        // and false means the player is short of coins or passed an unlisted type.
        switch (temp_skinType)
        {
            case BeanSkinType.bean:
                if (coin >= 600)
                {
                    if (skins_bean == "false")
                    {
                        UmengController.Instance.Buy("Skins_Bean", 600);
                        coin = coin - 600;
                        skins_bean = "true";
                        PlayerPrefs.SetString(Game_Skins_Bean, skins_bean);
                        PlayerPrefs.SetInt(Game_Coin, coin);
                    }
                    else
                    {
                        Debug.Log("the skins_ninja existing");
                    }
                    returnValue = true;
                }
                break;
            case BeanSkinType.ninja:
                if (coin >= 600)
                {
                    if (skins_ninja == "false")
                    {
                        UmengController.Instance.Buy("Skins_Ninja", 600);
                        // Apart from bean, each skin purchase also calls UseProps with the same
                        // name and price after Buy.
                        UmengController.Instance.UseProps("Skins_Ninja", 600);
                        coin = coin - 600;
                        skins_ninja = "true";
                        PlayerPrefs.SetString(Game_Skins_Ninja, skins_ninja);
                        PlayerPrefs.SetInt(Game_Coin, coin);
                    }
                    else
                    {
                        Debug.Log("the skins_ninja existing");
                    }
                    returnValue = true;
                }
                break;
            case BeanSkinType.pirates:
                if (coin >= 700)
                {
                    if (skins_pirates == "false")
                    {
                        UmengController.Instance.Buy("Skins_Pirates", 700);
                        UmengController.Instance.UseProps("Skins_Pirates", 700);
                        coin = coin - 700;
                        skins_pirates = "true";
                        PlayerPrefs.SetString(Game_Skins_Pirates, skins_pirates);
                        PlayerPrefs.SetInt(Game_Coin, coin);
                    }
                    else
                    {
                        Debug.Log("the skins_pirates existing");
                    }
                    returnValue = true;
                }
                break;

            case BeanSkinType.hero:
                if (coin >= 800)
                {
                    if (skins_hero == "false")
                    {
                        UmengController.Instance.Buy("Skins_Hero", 800);
                        UmengController.Instance.UseProps("Skins_Hero", 800);
                        coin = coin - 800;
                        skins_hero = "true";
                        PlayerPrefs.SetString(Game_Skins_Hero, skins_hero);
                        PlayerPrefs.SetInt(Game_Coin, coin);
                    }
                    else
                    {
                        Debug.Log("the skins_hero existing");
                    }
                    returnValue = true;
                }
                break;

            case BeanSkinType.monster:
                if (coin >= 1000)
                {
                    if (skins_monster == "false")
                    {
                        UmengController.Instance.Buy("Skins_Monster", 1000);
                        UmengController.Instance.UseProps("Skins_Monster", 1000);
                        coin = coin - 1000;
                        skins_monster = "true";
                        PlayerPrefs.SetString(Game_Skins_Monster, skins_monster);
                        PlayerPrefs.SetInt(Game_Coin, coin);
                    }
                    else
                    {
                        Debug.Log("the skins_monster  existing");
                    }
                    returnValue = true;
                }
                break;
            default:
                break;
        }
        return returnValue;

    }

    //皮肤变身
    public void UseSkin(BeanSkinType temp_skinType)
    {
        // Sets and stores the active skin without checking that the skin is owned.
        beanSkinType = temp_skinType;
        PlayerPrefs.SetInt(Game_Skins_Type, (int)beanSkinType);
    }


}

/// <summary>
/// Stored by int value, from bean as 0 through monster as 4, and GetAllPrefs defaults to bean.
/// </summary>
public enum BeanSkinType
{
    bean,
    ninja,
    pirates,
    hero,
    monster
}

/// <summary>
/// turnOn is stored as 0 and turnOff as 1.
/// </summary>
public enum AudioState
{
    turnOn,
    turnOff
}

/// <summary>
/// Selects which counter SendGift raises; coin adds to the balance, the others to prop counts.
/// </summary>
public enum GiftType
{
    coin,
    chameleon,
    bomb,
    clear
}
