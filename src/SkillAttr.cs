/*
 * Holds two growth parameters for one skill and turns the player's stored level for that skill
 * into current values and upgrade text. The constructor sets each parameter's per-level increase,
 * then derives MaxLevel from whichever parameter needs more levels to reach its cap, plus the
 * default level from PlayerData. GetParam and GetIncreaseText read the live level from
 * PlayerData.Instance on every call, so their results change as soon as the stored level changes.
 */
using System;
using UnityEngine;
public class SkillAttr
{

    Param[] list;

    public int MaxLevel;

    /// <summary>
    /// 技能發動方式
    /// </summary>
    public Eu_SkillFireType FireType;

    /// <summary>
    /// 技能對應的玩家屬性
    /// </summary>
    public Eu_PlayerData P_Data;

    /// <summary>
    /// The first parameter grows by a fixed 0.2 per level unless the skill is SlowDownLevel; in
    /// that case, like the second parameter, it gets an increase that reaches Max after 7 steps.
    /// </summary>
    public SkillAttr(Eu_PlayerData data, float v1, float m1, float v2, float m2, Eu_SkillFireType t)
    {

        P_Data = data;

        list = new Param[2];
        list[0] = new Param(v1, 0.2f, m1);
        if (data == Eu_PlayerData.SlowDownLevel)
            list[0].Increase = (list[0].Max - list[0].Value) / (list[0].Value * 7);

        list[1] = new Param(v2, 0.0f, m2);
        // This solves Value * (Increase * 7 + 1) = Max; e.g. v2 = 2, m2 = 4 gives Increase = 2 /
        // 14 ≈ 0.143, and 2 * (1 + 7 * 0.143) = 4.
        list[1].Increase = (list[1].Max - list[1].Value) / (list[1].Value * 7);

        MaxLevel = 0;

        // MaxLevel stays 0 unless both caps are set, and 0 means no level cap in GetParam and
        // GetIncreaseText.
        if (m1 != 0 && m2 != 0)
        {
            var first = list[0];
            // Levels needed to reach the cap; e.g. v1 = 10, m1 = 20, Increase 0.2 gives (2 - 1) /
            // 0.2 = 5.
            var first_level = (first.Max / first.Value - 1.0f) / first.Increase;
            var second = list[1];
            var second_level = (second.Max / second.Value - 1.0f) / second.Increase;
            var level = first_level;
            if (second_level > first_level)
                level = second_level;
            // A fractional level is rounded up so the cap is really reached, e.g. 5.2 becomes 6.
            if (level - (int)level == 0)
                MaxLevel = (int)level;
            else
                MaxLevel = (int)level + 1;

            MaxLevel += PlayerData.Instance.GetDefaultSkillValue(data);
        }

        FireType = t;
    }

    /// <summary>
    /// 1:第一參數.2:第二參數
    /// </summary>
    /// <returns></returns>
    public float GetParam(int id)
    {
        // id is 1-based, so only 1 or 2 index into list.
        var p = list[id - 1];
        int level = PlayerData.Instance.GetPlayerData(P_Data);

        // 按照邏輯第二參數的等級是與角色的第一顆色定相關的
        if (id == 2)
            level -= PlayerData.Instance.GetDefaultSkillValue(P_Data);
        // 如果已經是最大的等級則直接回傳最大值
        if (MaxLevel != 0 && level >= MaxLevel)
            return p.Max;

        float value = 0;

        // The first parameter (except SlowDownLevel) grows additively with an extra quarter step
        // per level beyond the first; e.g. Value 10, Increase 0.2, level 3 gives v = 2 and 10 + 6
        // + 2 * 0.5 = 17.
        if (P_Data != Eu_PlayerData.SlowDownLevel && id == 1)
        {
            float v = p.Value * p.Increase;
            value = p.Value + v * level + (level - 1) * (v / 4);
        }
        else
            value = p.Value * (p.Increase * level + 1.0f);

        // 如果上限有值的話需要回傳上限值
        if (p.Max != 0.0f && value > p.Max)
            value = p.Max;

        return value;
    }

    /// <summary>
    /// 獲取技能提升幅度文字
    /// </summary>
    /// <returns></returns>
    public string[] GetIncreaseText(Eu_PlayerData data, out bool is_max)
    {
        int language = PlayerData.Instance.GetPlayerData(Eu_PlayerData.Language);
        int level = PlayerData.Instance.GetPlayerData(P_Data);
        // is_max uses the raw stored level, without the default-level adjustment that GetParam
        // applies to the second parameter.
        is_max = (MaxLevel != 0 && level >= MaxLevel);
        string[] texts = new string[2];
        string[] labels = new string[2];
        var config = ConfigManager.Instance;
        // Damage and Duration are the default labels, and the branches below replace them for
        // specific skills.
        labels[0] = config.GetLanguageText(Eu_Text.Damage, language);
        labels[1] = config.GetLanguageText(Eu_Text.Duration, language);
        if (data == Eu_PlayerData.ArrowLevel)
        {
            labels[0] = config.GetLanguageText(Eu_Text.NormalAttackDamage, language);
            labels[1] = config.GetLanguageText(Eu_Text.AttackSpeed, language);
        }
        else if (data == Eu_PlayerData.TracerLevel)
            labels[1] = config.GetLanguageText(Eu_Text.NumberOfBullets, language);
        else if (data == Eu_PlayerData.RockSpineLevel || data == Eu_PlayerData.ForceSweepLevel || 
            data == Eu_PlayerData.BladeStomeLevel || data == Eu_PlayerData.ArcaneWallLevel)
            labels[1] = config.GetLanguageText(Eu_Text.Range, language);
        else if (data == Eu_PlayerData.SlowDownLevel)
        {
            labels[0] = config.GetLanguageText(Eu_Text.DecelerationEffect, language);
            labels[1] = config.GetLanguageText(Eu_Text.Range, language);
        }

        for (int i = 0; i < list.Length; i++)
        {
            var p = list[i];
            // The percentage counts only levels above the default; e.g. Increase 0.2, level 3,
            // default 1 gives v = 0.4, shown as "+40%", unless Value * 1.4 already reaches Max,
            // which shows "MAX".
            float v = p.Increase * (level - PlayerData.Instance.GetDefaultSkillValue(data));
            float value = p.Value * (v + 1.0f);
            string increase_text = string.Empty;
            if (p.Max != 0.0f && value >= p.Max)
                increase_text = "MAX";
            else
                increase_text = string.Format("+{0}%", (int)(v * 100.0f));
            texts[i] = string.Format("{0} {1}", labels[i], increase_text);
        }
        // 如果是水晶牆的話第一個字串要是空的
        if (data == Eu_PlayerData.ArcaneWallLevel)
            texts[0] = string.Empty;
        return texts;
    }

    /// <summary>
    /// One growth parameter: base Value, fractional Increase per level, and Max as a cap, where 0
    /// means no cap.
    /// </summary>
    private class Param
    {
        public float Value;

        public float Increase;

        public float Max;

        public Param(float v, float i, float m)
        {
            Value = v;
            Increase = i;
            Max = m;
        }
    }
}
