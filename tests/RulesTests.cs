/*
 * The rules that the game rests on, tested without the host: upgrades, equip slots, change
 * notices, unlocks, coins, wall HP, winning a stage, and how EnemyManager finds, hits and slows
 * enemies. Enemies are built in code with only the children Enemy looks up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each test, so the constructor runs before every test and Dispose
/// after it.
/// </summary>
public class RulesTests : IDisposable
{
    public RulesTests()
    {
        // The stub scene and the save are emptied first. EnemyManager's enemy list and its
        // AllEnemyDie callback are static and would otherwise carry over from the previous test.
        UnityStub.Reset();
        PlayerPrefs.DeleteAll();
        EnemyManager.CleanEnemy();
        EnemyManager.AllEnemyDie = null;
        // The new objects are discarded here. The tests reach them only through
        // PlayerData.Instance and ConfigManager.Instance, so creating them after the save is
        // emptied gives each test instances built from an empty save.
        new PlayerData();
        new ConfigManager();
    }

    public void Dispose()
    {
        // Clears the same static state again, so a test that fails midway leaves no enemies or
        // callback behind for the next one.
        UnityStub.Reset();
        EnemyManager.CleanEnemy();
        EnemyManager.AllEnemyDie = null;
    }

    static PlayerData Data { get { return PlayerData.Instance; } }

    static void Set(Eu_PlayerData key, int value) { Data.PlayerDataSetValue(key, value); }

    static int Get(Eu_PlayerData key) { return Data.GetPlayerData(key); }

    /// <summary>
    /// An enemy at (x, y) with the children Enemy needs, registered through Init.
    /// </summary>
    static Enemy MakeEnemy(float x, float y, int hp = 1)
    {
        GameObject go = new GameObject("enemy");
        // The object stays inactive while its children and Enemy are added. It is activated only
        // after OriginalHP, MoveSpeed and WallOffset are set, so anything Enemy runs on activation
        // already sees those values.
        go.SetActive(false);
        GameObject model = new GameObject("model");
        model.AddComponent<SpriteRenderer>();
        model.AddComponent<Animator>();
        model.transform.SetParent(go.transform);
        GameObject shadow = new GameObject("shadow");
        shadow.AddComponent<SpriteRenderer>();
        shadow.transform.SetParent(go.transform);
        // life_bar_pos only has to exist as a child; it gets no component.
        new GameObject("life_bar_pos").transform.SetParent(go.transform);
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.OriginalHP = hp;
        // The slow test measures speeds against this base of 1. It expects 0.5 on a slowed enemy
        // and this 1 again once the enemy recovers.
        enemy.MoveSpeed = 1f;
        enemy.WallOffset = -100f;
        go.SetActive(true);
        go.transform.position = new Vector3(x, y, 0);
        enemy.Init();
        return enemy;
    }

    /// <summary>
    /// What a killing hit touches: the hit sound, the pool's die effect, and GameLoader (kept
    /// inactive; at stage 0 it drops nothing).
    /// </summary>
    static void MakeKillPath()
    {
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager manager = sound.AddComponent<SoundManager>();
        manager.EAPairList.Add(new EAPair { Key = Eu_SoundEff.HitArrow, Value = new AudioClip("hit"), Volume = 1 });

        GameObject holder = new GameObject("prefabs");
        // The holder is inactive, so the die_eff template under it stays inactive in the scene
        // while the pool uses it as a prefab.
        holder.SetActive(false);
        GameObject eff = new GameObject("die_eff");
        eff.AddComponent<EffBase>();
        eff.transform.SetParent(holder.transform);
        GameObject pool = new GameObject("GameObjectPool");
        // The pool is activated only after PrefabList is assigned, so the list is already in place
        // for anything the pool runs on activation.
        pool.SetActive(false);
        pool.AddComponent<GameObjectPool>().PrefabList = new List<GameObject> { eff };
        pool.SetActive(true);

        GameObject loader = new GameObject("GameLoader");
        loader.SetActive(false);
        // Unity runs no Awake on a component added to an inactive object, so Instance is assigned
        // by hand.
        GameLoader.Instance = loader.AddComponent<GameLoader>();
    }

    static List<Enemy> Alive()
    {
        // A radius of float.MaxValue in all-mode returns every registered enemy. The tests compare
        // this list in spawn order, so they expect registration order to be kept.
        return EnemyManager.GetCricleEnemy(Vector3.zero, float.MaxValue, true);
    }

    [Fact]
    public void Upgrade_NeedsCoinsAndBelowMaxLevel_PaysAndRaisesLevel()
    {
        // With 99 coins, one short of the first ArrowLevel price of 100, both the check and
        // Upgrade refuse, and neither coins nor level change.
        Set(Eu_PlayerData.PalyerCoin, 99);
        Assert.False(Data.IsCanUpgrade(Eu_PlayerData.ArrowLevel));
        Assert.False(Data.Upgrade(Eu_PlayerData.ArrowLevel));
        Assert.Equal(99, Get(Eu_PlayerData.PalyerCoin));
        Assert.Equal(1, Get(Eu_PlayerData.ArrowLevel));

        // 150 coins pay 100 to go from level 1 to 2, leaving 50. The price for the next level is
        // 200.
        Set(Eu_PlayerData.PalyerCoin, 150);
        Assert.True(Data.Upgrade(Eu_PlayerData.ArrowLevel));
        Assert.Equal(50, Get(Eu_PlayerData.PalyerCoin));
        Assert.Equal(2, Get(Eu_PlayerData.ArrowLevel));
        Assert.Equal(200, Data.GetUpgradeNeedCoin(Eu_PlayerData.ArrowLevel));

        int max = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.SlowDown).MaxLevel;
        Set(Eu_PlayerData.PalyerCoin, 1000000);
        // One level below MaxLevel, with ample coins, the first upgrade succeeds and the second is
        // refused, so the level stops at MaxLevel.
        Set(Eu_PlayerData.SlowDownLevel, max - 1);
        Assert.True(Data.Upgrade(Eu_PlayerData.SlowDownLevel));
        Assert.False(Data.Upgrade(Eu_PlayerData.SlowDownLevel));
        Assert.Equal(max, Get(Eu_PlayerData.SlowDownLevel));
    }

    [Fact]
    public void GetEquipSkills_SkipsEmptySlots_InSlotOrder()
    {
        // Slots 2 and 4 stay at their unsaved default. The result skips them and keeps slot order
        // 1, 3, 5 with no gaps.
        Set(Eu_PlayerData.EquipSkill1, (int)Eu_SkillName.Laser);
        Set(Eu_PlayerData.EquipSkill3, (int)Eu_SkillName.Fire);
        Set(Eu_PlayerData.EquipSkill5, (int)Eu_SkillName.SlowDown);
        Assert.Equal(new[] { Eu_SkillName.Laser, Eu_SkillName.Fire, Eu_SkillName.SlowDown }, Data.GetEquipSkills());
    }

    [Fact]
    public void NotifyWhenDataChange_LaterActionReplacesEarlier()
    {
        int first = 0, second = 0;
        // Each key holds one listener, so the second registration replaces the first. Setting
        // MusicVolume fires nothing because only PalyerCoin has a listener.
        Data.NotifyWhenDataChange(Eu_PlayerData.PalyerCoin, () => first++);
        Data.NotifyWhenDataChange(Eu_PlayerData.PalyerCoin, () => second++);
        Set(Eu_PlayerData.PalyerCoin, 5);
        Set(Eu_PlayerData.MusicVolume, 50);
        Assert.Equal(0, first);
        Assert.Equal(1, second);
    }

    [Fact]
    public void GetUnlockSkills_FollowsTrueGameState()
    {
        ConfigManager config = ConfigManager.Instance;
        Assert.Equal(new[] { 1, 3, 6 }, config.GetUnlockSkills(false));
        // CurrentGameState is set to 8, yet TrueGameState 2 adds only skill 2. This shows the
        // unlock list follows TrueGameState; at TrueGameState 8 all ten skills are unlocked.
        Set(Eu_PlayerData.CurrentGameState, 8);
        Set(Eu_PlayerData.TrueGameState, 2);
        Assert.Equal(new[] { 1, 2, 3, 6 }, config.GetUnlockSkills(false));
        Set(Eu_PlayerData.TrueGameState, 8);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, config.GetUnlockSkills(false));
    }

    [Fact]
    public void GetUnlockEnemy_NewEnemyOnlyOnTheStageThatUnlocksOne()
    {
        bool new_enemy;
        Assert.Equal(new[] { 1, 2, 3 }, ConfigManager.Instance.GetUnlockEnemy(out new_enemy));
        Assert.False(new_enemy);
        // Stage 3 adds enemy 6 and flags it as new. Stage 4 keeps the same four enemies and flags
        // nothing.
        Set(Eu_PlayerData.CurrentGameState, 3);
        Assert.Equal(new[] { 1, 2, 3, 6 }, ConfigManager.Instance.GetUnlockEnemy(out new_enemy));
        Assert.True(new_enemy);
        Set(Eu_PlayerData.CurrentGameState, 4);
        Assert.Equal(4, ConfigManager.Instance.GetUnlockEnemy(out new_enemy).Length);
        Assert.False(new_enemy);
    }

    [Fact]
    public void KillReward_IsWhatCalculateCoinSet()
    {
        Set(Eu_PlayerData.PalyerCoin, 100);
        // CalculateCoin(0, 0) makes a kill pay 10, taking 100 to 110. CalculateCoin(7, 0) makes it
        // pay 300 / 7, which integer division truncates to 42, so the total becomes 152.
        ConfigManager.Instance.CalculateCoin(0, 0);
        Data.GetCoinWhenEnemyDie();
        Assert.Equal(110, Get(Eu_PlayerData.PalyerCoin));
        ConfigManager.Instance.CalculateCoin(7, 0);
        Data.GetCoinWhenEnemyDie();
        Assert.Equal(110 + 300 / 7, Get(Eu_PlayerData.PalyerCoin));
    }

    [Fact]
    public void GetWallHP_EasyGivesMore()
    {
        Set(Eu_PlayerData.Difficulty, 0);
        // The same 30 HP shows up in SettingsTests as the HP bar's 29/30 after one blow.
        Assert.Equal(30, ConfigManager.Instance.GetWallHP());
        Set(Eu_PlayerData.Difficulty, 1);
        Assert.Equal(20, ConfigManager.Instance.GetWallHP());
    }

    [Fact]
    public void StateWin_RaisesStageAndFurthestStage()
    {
        // Stage 2 is both the current and the furthest stage, so a win moves both counters to 3.
        Set(Eu_PlayerData.CurrentGameState, 2);
        Set(Eu_PlayerData.TrueGameState, 2);
        Data.StateWin();
        Assert.Equal(3, Get(Eu_PlayerData.CurrentGameState));
        Assert.Equal(3, Get(Eu_PlayerData.TrueGameState));
    }

    [Fact]
    public void GetCricleEnemy_WithoutAll_TwoNearestFirst_PaddedWithNull()
    {
        // Without all, the list has two entries: the nearest enemies in range, nearest first, with
        // null for each missing one. Near is 1 away, far 2.5 away, and the third at 9 is outside
        // radius 3. At radius 2 only near fits; from (-20, 0) nothing does. All-mode at radius 10
        // returns all three.
        Enemy far = MakeEnemy(2.5f, 0);
        Enemy near = MakeEnemy(0, 1);
        MakeEnemy(9, 0);
        Assert.Equal(new[] { near, far }, EnemyManager.GetCricleEnemy(Vector3.zero, 3, false));
        Assert.Equal(new[] { near, null }, EnemyManager.GetCricleEnemy(Vector3.zero, 2, false));
        Assert.Equal(new Enemy[] { null, null }, EnemyManager.GetCricleEnemy(new Vector3(-20, 0, 0), 3, false));
        Assert.Equal(3, EnemyManager.GetCricleEnemy(Vector3.zero, 10, true).Count);
    }

    [Fact]
    public void CricleDamage_AllHitsEveryoneInRange_ElseOnlyTheNearest()
    {
        // Every enemy here has HP 1, so each hit kills and runs through the kill path built just
        // before.
        MakeKillPath();
        EnemyManager.ReadDamage();
        Enemy a = MakeEnemy(1, 0);
        Enemy b = MakeEnemy(0, 2);
        Enemy c = MakeEnemy(2, 2);
        Enemy d = MakeEnemy(10, 0);

        // Without all, Arrow hits only a, the nearest at distance 1, even though b (2) and c
        // (about 2.83) are also inside 3.
        Assert.True(EnemyManager.CricleDamage(Vector3.zero, 3, Eu_SkillName.Arrow, false));
        Assert.True(a.IsDead);
        Assert.Equal(new[] { b, c, d }, Alive());

        // With all, RockSpine kills b and c and leaves d at 10. A second cast finds nobody in
        // range and returns false.
        Assert.True(EnemyManager.CricleDamage(Vector3.zero, 3, Eu_SkillName.RockSpine, true));
        Assert.Equal(new[] { d }, Alive());
        Assert.False(EnemyManager.CricleDamage(Vector3.zero, 3, Eu_SkillName.RockSpine, true));
    }

    [Fact]
    public void LastKill_CallsAllEnemyDie_CleanEnemyDoesNot()
    {
        MakeKillPath();
        // Each kill pays 10, so the 20 coins checked below are the two kills from an empty save.
        ConfigManager.Instance.CalculateCoin(0, 0);
        int calls = 0;
        EnemyManager.AllEnemyDie = () => calls++;
        MakeEnemy(1, 0, 50);
        MakeEnemy(5, 0, 50);
        // The second death empties the list and calls AllEnemyDie exactly once.
        EnemyManager.TestKillAll();
        Assert.True(EnemyManager.IsAllEnemyDie);
        Assert.Equal(1, calls);
        Assert.Equal(20, Get(Eu_PlayerData.PalyerCoin));

        MakeEnemy(1, 0, 50);
        // CleanEnemy removes the new enemy without a kill. IsAllEnemyDie becomes true again, but
        // the callback count and coins stay the same.
        EnemyManager.CleanEnemy();
        Assert.True(EnemyManager.IsAllEnemyDie);
        Assert.Equal(1, calls);
        Assert.Equal(20, Get(Eu_PlayerData.PalyerCoin));
    }

    [Fact]
    public void SlowEnemyDown_SlowsTheXBand_OthersRecover()
    {
        Enemy inside = MakeEnemy(1, 3);
        Enemy outside = MakeEnemy(5, 0);
        // The slow covers a band of x within 2 of the centre, whatever the y. Inside, at x 1 and y
        // 3, drops to 0.5; outside, at x 5, keeps 1. The second cast at x 5 swaps them, so enemies
        // outside the newest band return to normal speed.
        EnemyManager.SlowEnemyDown(Vector3.zero, 2, 1.5f);
        Assert.Equal(0.5f, inside.MoveSpeed, 3);
        Assert.Equal(1f, outside.MoveSpeed, 3);

        EnemyManager.SlowEnemyDown(new Vector3(5, 0, 0), 2, 1.5f);
        Assert.Equal(1f, inside.MoveSpeed, 3);
        Assert.Equal(0.5f, outside.MoveSpeed, 3);

        EnemyManager.AllTurnNormalSpeed();
        Assert.Equal(1f, outside.MoveSpeed, 3);
    }
}
