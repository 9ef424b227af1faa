/*
 * The player's saved data on PlayerPrefs: one int per Eu_PlayerData name and one string per
 * Eu_PlayerDataString name, with defaults when nothing is saved. A view can ask to hear when one
 * key changes (one action a key). It also holds the rules that change the data: upgrading a skill
 * for coins, the kill reward and winning a stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    #region 数据
    public static PlayerData Instance;

    /// <summary>
    /// One action a key; NotifyWhenDataChange replaces the one that is there.
    /// </summary>
    private Dictionary<Eu_PlayerData, Action> change_actions = new Dictionary<Eu_PlayerData, Action>();

    /// <summary>
    /// Upgrade cost per current level: level 3 costs 300 to reach level 4.
    /// </summary>
    private const int upgrade_coin_per_level = 100;
    #endregion

    #region 构造函数
    public PlayerData()
    {
        Instance = this;
    }
    #endregion

    #region 读写
    public int GetPlayerData(Eu_PlayerData key)
    {
        return PlayerPrefs.GetInt(key.ToString(), GetDefaultValue(key));
    }

    /// <summary>
    /// Saves the value; the key's action runs afterwards when the value changed.
    /// </summary>
    public void PlayerDataSetValue(Eu_PlayerData key, int value)
    {
        int old_value = GetPlayerData(key);
        PlayerPrefs.SetInt(key.ToString(), value);
        Action action;
        if (old_value != value && change_actions.TryGetValue(key, out action) && action != null)
        {
            action();
        }
    }

    public string GetPlayerDataString(Eu_PlayerDataString key)
    {
        return PlayerPrefs.GetString(key.ToString(), string.Empty);
    }

    public void PlayerDataSetValueString(Eu_PlayerDataString key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public void NotifyWhenDataChange(Eu_PlayerData key, Action action)
    {
        change_actions[key] = action;
    }

    /// <summary>
    /// Every ...Level key 1, the volumes 100, the equip slots None, the rest 0.
    /// </summary>
    private int GetDefaultValue(Eu_PlayerData key)
    {
        if (key >= Eu_PlayerData.ArrowLevel && key <= Eu_PlayerData.ArcaneWallLevel)
            return 1;
        if (key == Eu_PlayerData.MusicVolume || key == Eu_PlayerData.SoundEffVolume)
            return 100;
        if (key >= Eu_PlayerData.EquipSkill1 && key <= Eu_PlayerData.EquipSkill5)
            return (int)Eu_SkillName.None;
        return 0;
    }
    #endregion

    #region 技能
    /// <summary>
    /// The level a skill starts at.
    /// </summary>
    public int GetDefaultSkillValue(Eu_PlayerData key)
    {
        return GetDefaultValue(key);
    }

    /// <summary>
    /// The skills in EquipSkill1..5, in slot order, empty slots left out.
    /// </summary>
    public List<Eu_SkillName> GetEquipSkills()
    {
        List<Eu_SkillName> skills = new List<Eu_SkillName>();
        for (Eu_PlayerData key = Eu_PlayerData.EquipSkill1; key <= Eu_PlayerData.EquipSkill5; key++)
        {
            Eu_SkillName name = (Eu_SkillName)GetPlayerData(key);
            if (name != Eu_SkillName.None)
                skills.Add(name);
        }
        return skills;
    }

    public int GetUpgradeNeedCoin(Eu_PlayerData key)
    {
        return upgrade_coin_per_level * GetPlayerData(key);
    }

    /// <summary>
    /// Enough coins, and below the skill's MaxLevel (0 means no cap).
    /// </summary>
    public bool IsCanUpgrade(Eu_PlayerData key)
    {
        if (GetPlayerData(Eu_PlayerData.PalyerCoin) < GetUpgradeNeedCoin(key))
            return false;
        // The level keys ArrowLevel..ArcaneWallLevel (7..17) pair with Arrow..ArcaneWall (0..10).
        Eu_SkillName name = (Eu_SkillName)(key - Eu_PlayerData.ArrowLevel);
        int max_level = ConfigManager.Instance.GetOneSkillInfo(name).MaxLevel;
        return max_level == 0 || GetPlayerData(key) < max_level;
    }

    /// <summary>
    /// Pays the cost and raises the level by one when IsCanUpgrade allows it.
    /// </summary>
    public bool Upgrade(Eu_PlayerData key)
    {
        if (!IsCanUpgrade(key))
            return false;
        int coin_need = GetUpgradeNeedCoin(key);
        PlayerDataSetValue(Eu_PlayerData.PalyerCoin, GetPlayerData(Eu_PlayerData.PalyerCoin) - coin_need);
        PlayerDataSetValue(key, GetPlayerData(key) + 1);
        return true;
    }
    #endregion

    #region 关卡
    /// <summary>
    /// Adds the reward for one kill that ConfigManager.CalculateCoin set for this level.
    /// </summary>
    public void GetCoinWhenEnemyDie()
    {
        int coin = GetPlayerData(Eu_PlayerData.PalyerCoin);
        PlayerDataSetValue(Eu_PlayerData.PalyerCoin, coin + ConfigManager.Instance.CoinPerEnemy);
    }

    /// <summary>
    /// The stage goes up by one; TrueGameState, the furthest stage reached, follows it.
    /// </summary>
    public void StateWin()
    {
        int stage = GetPlayerData(Eu_PlayerData.CurrentGameState) + 1;
        PlayerDataSetValue(Eu_PlayerData.CurrentGameState, stage);
        if (GetPlayerData(Eu_PlayerData.TrueGameState) < stage)
            PlayerDataSetValue(Eu_PlayerData.TrueGameState, stage);
    }
    #endregion
}
