/*
 * Keeps the live enemies and applies every hit and effect to them. ReadDamage takes each skill's
 * damage (its first parameter) and the aimed skills' ranges (their second) from the skill table
 * at the start of a level. Distances are measured in the x-y plane from each enemy's transform
 * position. Every hit goes through Enemy.GetDamage; a hit can kill and so remove enemies, so the
 * hits walk a copy of the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class EnemyManager
{
    #region 数据
    private static List<Enemy> enemy_list = new List<Enemy>();

    /// <summary>
    /// Enemies that SlowEnemyDown slowed, so that only they are given their speed back.
    /// </summary>
    private static List<Enemy> slowed_enemys = new List<Enemy>();

    /// <summary>
    /// Damage of one hit, indexed by Eu_SkillName from Arrow to ArcaneWall.
    /// </summary>
    private static int[] skill_damage = new int[(int)Eu_SkillName.ArcaneWall + 1];

    /// <summary>
    /// How close to the laser's ray an enemy must be to be burnt.
    /// </summary>
    private const float laser_width = 0.6f;

    /// <summary>
    /// Knockback speed of the arcane wall's push, the same as an ordinary hit's.
    /// </summary>
    private const float beat_back_speed = 7f;

    public static float RockSpineRange;
    public static float ForceSweepRange;
    public static float BladeStomeRange;
    public static float SlowDownRange;
    public static float ArcaneWallBeatBackRange;
    public static float SlowDownEffect;

    /// <summary>
    /// Called when the last enemy leaves the list; GameLoader sets it once every enemy of the
    /// level has spawned.
    /// </summary>
    public static Action AllEnemyDie;

    public static bool IsAllEnemyDie
    {
        get { return enemy_list.Count == 0; }
    }
    #endregion

    #region 列表
    /// <summary>
    /// Reads this level's damages and ranges from the skill table.
    /// </summary>
    public static void ReadDamage()
    {
        ConfigManager config = ConfigManager.Instance;
        for (int i = 0; i < skill_damage.Length; i++)
        {
            skill_damage[i] = Mathf.RoundToInt(config.GetOneSkillInfo((Eu_SkillName)i).GetParam(1));
        }
        RockSpineRange = config.GetOneSkillInfo(Eu_SkillName.RockSpine).GetParam(2);
        ForceSweepRange = config.GetOneSkillInfo(Eu_SkillName.ForceSweep).GetParam(2);
        BladeStomeRange = config.GetOneSkillInfo(Eu_SkillName.BladeStome).GetParam(2);
        SlowDownRange = config.GetOneSkillInfo(Eu_SkillName.SlowDown).GetParam(2);
        ArcaneWallBeatBackRange = config.GetOneSkillInfo(Eu_SkillName.ArcaneWall).GetParam(2);
        SlowDownEffect = config.GetOneSkillInfo(Eu_SkillName.SlowDown).GetParam(1);
    }

    public static void AddEnemy(Enemy enemy)
    {
        if (!enemy_list.Contains(enemy))
            enemy_list.Add(enemy);
    }

    /// <summary>
    /// Removing the last enemy calls AllEnemyDie when it is set.
    /// </summary>
    public static void RemoveEnemy(Enemy enemy)
    {
        slowed_enemys.Remove(enemy);
        if (enemy_list.Remove(enemy) && enemy_list.Count == 0 && AllEnemyDie != null)
            AllEnemyDie();
    }

    /// <summary>
    /// Returns every enemy to the pool without a reward; AllEnemyDie is not called.
    /// </summary>
    public static void CleanEnemy()
    {
        Enemy[] enemys = enemy_list.ToArray();
        enemy_list.Clear();
        slowed_enemys.Clear();
        foreach (Enemy enemy in enemys)
        {
            // An enemy whose scene was already cleared is only dropped.
            if (enemy != null)
                enemy.Recycle();
        }
    }

    /// <summary>
    /// Kills every enemy with a hit of its own HP. A split enemy leaves two new ones, so a few
    /// rounds kill those too.
    /// </summary>
    public static void TestKillAll()
    {
        for (int round = 0; round < 3 && enemy_list.Count > 0; round++)
        {
            foreach (Enemy enemy in enemy_list.ToArray())
                enemy.GetDamage(Mathf.Max(enemy.HP, 1));
        }
    }

    public static Enemy GetRandomEnemy()
    {
        if (enemy_list.Count == 0)
            return null;
        return enemy_list[Random.Range(0, enemy_list.Count)];
    }
    #endregion

    #region 伤害
    /// <summary>
    /// Hurts every enemy within range when all is true, else only the nearest; true when it hurt
    /// any.
    /// </summary>
    public static bool CricleDamage(Vector3 pos, float range, Eu_SkillName skill, bool all)
    {
        List<Enemy> targets = GetCricleEnemy(pos, range, all);
        if (!all)
            targets.RemoveAt(1);
        bool hurt = false;
        foreach (Enemy enemy in targets)
        {
            if (enemy != null)
            {
                HurtEnemy(enemy, skill);
                hurt = true;
            }
        }
        return hurt;
    }

    /// <summary>
    /// One hit with the skill's damage.
    /// </summary>
    public static void HurtEnemy(Enemy enemy, Eu_SkillName skill)
    {
        enemy.GetDamage(skill_damage[(int)skill]);
    }

    /// <summary>
    /// With all, every enemy within range; without, the two nearest, nearest first, padded with
    /// null to two entries. Always a new list.
    /// </summary>
    public static List<Enemy> GetCricleEnemy(Vector3 pos, float range, bool all)
    {
        List<Enemy> result = new List<Enemy>();
        float max = range * range;
        if (all)
        {
            foreach (Enemy enemy in enemy_list)
            {
                if (SqrDistance(pos, enemy.transform.position) <= max)
                    result.Add(enemy);
            }
            return result;
        }

        Enemy first = null;
        Enemy second = null;
        float first_dis = float.MaxValue;
        float second_dis = float.MaxValue;
        foreach (Enemy enemy in enemy_list)
        {
            float dis = SqrDistance(pos, enemy.transform.position);
            if (dis > max)
                continue;
            if (first == null || dis < first_dis)
            {
                second = first;
                second_dis = first_dis;
                first = enemy;
                first_dis = dis;
            }
            else if (second == null || dis < second_dis)
            {
                second = enemy;
                second_dis = dis;
            }
        }
        result.Add(first);
        result.Add(second);
        return result;
    }

    /// <summary>
    /// The laser: every enemy near the ray from from through to takes Laser damage.
    /// </summary>
    public static void LineDamage(Vector3 from, Vector3 to)
    {
        foreach (Enemy enemy in enemy_list.ToArray())
        {
            if (IsNearRay(from, to, enemy.transform.position, laser_width))
                HurtEnemy(enemy, Eu_SkillName.Laser);
        }
    }

    /// <summary>
    /// A blast: every enemy within range takes damage.
    /// </summary>
    public static void BoomEnemy(Vector3 pos, float range, int damage)
    {
        foreach (Enemy enemy in GetCricleEnemy(pos, range, true))
            enemy.GetDamage(damage);
    }

    /// <summary>
    /// The arcane wall's push: enemies up to dis ahead (to the right) of pos take a hit without
    /// damage that knocks them back, bosses too.
    /// </summary>
    public static void BeatBackEnemy(Vector3 pos, float dis)
    {
        foreach (Enemy enemy in enemy_list.ToArray())
        {
            float ahead = enemy.transform.position.x - pos.x;
            if (ahead >= 0 && ahead <= dis)
                enemy.GetDamage(0, beat_back_speed, true);
        }
    }
    #endregion

    #region 瞄准
    /// <summary>
    /// Enemies within the circle turn red, the others normal.
    /// </summary>
    public static void RangeTrueRed(Vector3 pos, float range)
    {
        foreach (Enemy enemy in enemy_list)
            SetRed(enemy, SqrDistance(pos, enemy.transform.position) <= range * range);
    }

    /// <summary>
    /// Enemies within range of pos along x (a band across the field) turn red, the others normal.
    /// </summary>
    public static void RectTrueRed(Vector3 pos, float range)
    {
        foreach (Enemy enemy in enemy_list)
            SetRed(enemy, IsInBand(pos, range, enemy));
    }

    /// <summary>
    /// Enemies within width of the ray from from through to turn red, the others normal.
    /// </summary>
    public static void LineTrueRed(Vector3 from, Vector3 to, float width)
    {
        foreach (Enemy enemy in enemy_list)
            SetRed(enemy, IsNearRay(from, to, enemy.transform.position, width));
    }

    public static void AllTurnNormal()
    {
        foreach (Enemy enemy in enemy_list)
            enemy.TurnNormal();
    }
    #endregion

    #region 速度
    /// <summary>
    /// Enemies within range of pos along x slow down by effect; those it slowed before and that
    /// left the band get their speed back.
    /// </summary>
    public static void SlowEnemyDown(Vector3 pos, float range, float effect)
    {
        foreach (Enemy enemy in enemy_list)
        {
            if (IsInBand(pos, range, enemy))
            {
                enemy.SlownDown(effect);
                if (!slowed_enemys.Contains(enemy))
                    slowed_enemys.Add(enemy);
            }
            else if (slowed_enemys.Remove(enemy))
            {
                enemy.RecoverFromSlowDown();
            }
        }
    }

    /// <summary>
    /// Every slowed enemy gets its speed back.
    /// </summary>
    public static void AllTurnNormalSpeed()
    {
        foreach (Enemy enemy in slowed_enemys)
            enemy.RecoverFromSlowDown();
        slowed_enemys.Clear();
    }

    /// <summary>
    /// Stops every enemy, or lets them all go again (the tutorial).
    /// </summary>
    public static void StopAllEnemy(bool stop)
    {
        foreach (Enemy enemy in enemy_list)
        {
            if (stop)
                enemy.Stop();
            else
                enemy.RecoverFromSlowDown();
        }
        if (!stop)
            slowed_enemys.Clear();
    }
    #endregion

    #region 方法
    private static float SqrDistance(Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        return dx * dx + dy * dy;
    }

    private static bool IsInBand(Vector3 pos, float range, Enemy enemy)
    {
        return Mathf.Abs(enemy.transform.position.x - pos.x) <= range;
    }

    /// <summary>
    /// True when p lies within width of the ray that starts at from and passes through to.
    /// </summary>
    private static bool IsNearRay(Vector3 from, Vector3 to, Vector3 p, float width)
    {
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        float length = Mathf.Sqrt(dx * dx + dy * dy);
        if (length == 0)
            return false;
        dx /= length;
        dy /= length;
        float px = p.x - from.x;
        float py = p.y - from.y;
        // along: how far p lies along the ray; across: how far from it.
        float along = px * dx + py * dy;
        float across = Mathf.Abs(px * dy - py * dx);
        return along >= 0 && across <= width;
    }

    private static void SetRed(Enemy enemy, bool red)
    {
        if (red)
            enemy.TurnRed();
        else
            enemy.TurnNormal();
    }
    #endregion
}
