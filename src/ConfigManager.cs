/*
 * The game's tables, kept in code: one SkillAttr per skill from Arrow to ArcaneWall, the stage at
 * which each skill, enemy and equip slot unlocks, the coins a kill pays, the wall's HP and the
 * English texts. Built after PlayerData, because SkillAttr reads the default levels from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class ConfigManager
{
    #region 数据
    public static ConfigManager Instance;

    /// <summary>
    /// Indexed by Eu_SkillName, Arrow (0) to ArcaneWall (10).
    /// </summary>
    private SkillAttr[] skill_table;

    /// <summary>
    /// The stage at which each skill from Fire to ArcaneWall unlocks, indexed by Eu_SkillName.
    /// Arrow is always there and never counted.
    /// </summary>
    private int[] skill_unlock_stage = { 0, 0, 2, 0, 3, 4, 0, 5, 6, 7, 8 };

    /// <summary>
    /// Enemy ids in the order they unlock: the first three from the start, then one each
    /// second stage from stage 3 on. The same order as SpawnManager's comparList.
    /// </summary>
    private int[] enemy_unlock_order = { 1, 2, 3, 6, 8, 4, 9, 7, 10, 5 };

    /// <summary>
    /// The stages at which the third, fourth and fifth equip slots open; two are open at once.
    /// </summary>
    private int[] equip_slot_stage = { 3, 6, 9 };

    private const int wall_hp = 20;

    /// <summary>
    /// Coins each kill pays in this level; set by CalculateCoin, read by PlayerData.
    /// </summary>
    internal int CoinPerEnemy;

    /// <summary>
    /// English (language 0), one line for each Eu_Text in enum order.
    /// </summary>
    private string[] english_texts = {
        "Damage",                                  // Damage
        "Attack damage",                           // NormalAttackDamage
        "Duration",                                // Duration
        "Attack speed",                            // AttackSpeed
        "Bullets",                                 // NumberOfBullets
        "Range",                                   // Range
        "Slowing",                                 // DecelerationEffect
        "Wall HP",                                 // WallHP
        "Skills to start with",                    // StartGameWithSkill
        "Stage",                                   // Stage
        "Credits",                                 // CreditTittle
        "Programming",                             // Programme
        "Art",                                     // Art
        "Music",                                   // Music
        "No ad is ready. Check the network and try again later.", // NetworkTips
        "Ads are already removed.",                // NoADTips
        "Thanks for watching! Coins added.",       // GetCoinTips
        "Remove ads",                              // RemoveAd
        "Remove ads and get a coin bonus.",        // RemoveAdReward
        "Buy",                                     // Buy
        "Cancel",                                  // Cancel
        "Difficulty",                              // Difficulty
        "Easy",                                    // Easy
        "Normal"                                   // Normal
    };
    #endregion

    #region 构造函数
    public ConfigManager()
    {
        Instance = this;
        Eu_SkillFireType im = Eu_SkillFireType.Immediate;
        Eu_SkillFireType ap = Eu_SkillFireType.Appoint;
        // First parameter damage (SlowDown: deceleration); second attack speed (Arrow), shots,
        // seconds (Laser), bullets (Tracer) or range (the five aimed skills).
        skill_table = new SkillAttr[] {
            new SkillAttr(Eu_PlayerData.ArrowLevel, 10, 30, 3, 6, im),
            new SkillAttr(Eu_PlayerData.FireLevel, 4, 12, 30, 60, im),
            new SkillAttr(Eu_PlayerData.LaserLevel, 6, 18, 3, 6, im),
            new SkillAttr(Eu_PlayerData.FastShootLevel, 10, 30, 20, 40, im),
            new SkillAttr(Eu_PlayerData.TracerLevel, 12, 36, 10, 20, im),
            new SkillAttr(Eu_PlayerData.ShuRiKenLevel, 15, 45, 8, 16, im),
            new SkillAttr(Eu_PlayerData.RockSpineLevel, 40, 120, 1.5f, 3, ap),
            new SkillAttr(Eu_PlayerData.ForceSweepLevel, 30, 90, 1, 2, ap),
            new SkillAttr(Eu_PlayerData.BladeStomeLevel, 8, 24, 1.5f, 3, ap),
            new SkillAttr(Eu_PlayerData.SlowDownLevel, 1.3f, 1.8f, 2, 4, ap),
            new SkillAttr(Eu_PlayerData.ArcaneWallLevel, 1, 2, 1.5f, 3, ap)
        };
    }
    #endregion

    #region 技能
    public SkillAttr GetOneSkillInfo(Eu_SkillName name)
    {
        return skill_table[(int)name];
    }

    public Eu_SkillFireType GetSkillFireType(Eu_SkillName name)
    {
        return skill_table[(int)name].FireType;
    }

    public T StringToEnum<T>(string str)
    {
        return (T)Enum.Parse(typeof(T), str);
    }

    /// <summary>
    /// Each skill's second parameter at its current level, in enum order; entry 0 is the shot
    /// interval, 1 / Arrow's attack speed. The flag is not used (callers pass false).
    /// </summary>
    public List<float> GetSkillInfo(bool is_default)
    {
        List<float> list = new List<float>();
        for (int i = 0; i < skill_table.Length; i++)
        {
            list.Add(skill_table[i].GetParam(2));
        }
        list[0] = 1f / list[0];
        return list;
    }

    /// <summary>
    /// Ids of the skills from Fire to ArcaneWall unlocked at TrueGameState. The flag is not used
    /// (callers pass false).
    /// </summary>
    public int[] GetUnlockSkills(bool is_default)
    {
        int stage = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        List<int> ids = new List<int>();
        for (int i = (int)Eu_SkillName.Fire; i <= (int)Eu_SkillName.ArcaneWall; i++)
        {
            if (skill_unlock_stage[i] <= stage)
                ids.Add(i);
        }
        return ids.ToArray();
    }

    /// <summary>
    /// How many of the five equip slots are open at this stage.
    /// </summary>
    public int GetEquipSlotNumber(int stage)
    {
        int slots = 2;
        for (int i = 0; i < equip_slot_stage.Length; i++)
        {
            if (stage >= equip_slot_stage[i])
                slots++;
        }
        return slots;
    }
    #endregion

    #region 关卡
    /// <summary>
    /// Enemy ids unlocked at CurrentGameState, in unlock order; new_enemy is true on the stage
    /// that unlocks the last of them (stages 3, 5, ... 15).
    /// </summary>
    public int[] GetUnlockEnemy(out bool new_enemy)
    {
        int stage = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);
        int extra = stage >= 3 ? (stage - 1) / 2 : 0;
        int count = Mathf.Min(3 + extra, enemy_unlock_order.Length);
        new_enemy = stage >= 3 && stage % 2 == 1 && 3 + extra <= enemy_unlock_order.Length;
        int[] ids = new int[count];
        Array.Copy(enemy_unlock_order, ids, count);
        return ids;
    }

    public int GetMonsterSpawnNumber()
    {
        return 10 + 2 * PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);
    }

    /// <summary>
    /// Sets the coins each kill pays this level: (300 + 60 × stage) shared by the enemies to
    /// come, or 10 when count is 0 (the tutorial).
    /// </summary>
    public void CalculateCoin(int count, int stage)
    {
        if (count == 0)
            CoinPerEnemy = 10;
        else
            CoinPerEnemy = (300 + 60 * stage) / count;
    }

    /// <summary>
    /// True 15 times in 100.
    /// </summary>
    public bool GetSkillDropOdds()
    {
        return Random.Range(0, 100) < 15;
    }

    /// <summary>
    /// 20, or half as much again on Easy (Difficulty 0).
    /// </summary>
    public int GetWallHP()
    {
        if (PlayerData.Instance.GetPlayerData(Eu_PlayerData.Difficulty) == 0)
            return wall_hp * 3 / 2;
        return wall_hp;
    }
    #endregion

    #region 文字
    /// <summary>
    /// The text in that language, -1 meaning the saved Language. English (0) is the only one, so
    /// every language reads it.
    /// </summary>
    public string GetLanguageText(Eu_Text text, int language)
    {
        return english_texts[(int)text];
    }
    #endregion
}
