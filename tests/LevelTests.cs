/*
 * A level through the scene: starting one, shooting, the enemies against the wall, drops,
 * the win, the tutorial and the debug keys.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    #region 数据
    /// <summary>
    /// Path prefixes of the level's HUD and of its result screen, joined to child names below.
    /// </summary>
    const string Main = "Canvas/MainView/ShowPart/";
    const string Final = "Canvas/StateFinalView/ShowPart/";

    /// <summary>
    /// Stage 1 shares 300 + 60 coins among its 12 enemies.
    /// </summary>
    const int KillReward = 30;

    /// <summary>
    /// This is looked up again on each read, so it follows the tower if it moves.
    /// </summary>
    static Vector3 TowerPos { get { return Find("Tower").transform.position; } }

    /// <summary>
    /// Holds the pointer on one enemy after another until none is left or the time is up.
    /// </summary>
    static void ShootAll(float seconds)
    {
        // Each pass takes 0.2 s of play, so seconds * 5 passes cover at most the given time; for
        // example, 10 s gives up to 50 presses. The pointer is pressed again at each new enemy's
        // screen point and is let go only after the loop.
        for (int i = 0; i < seconds * 5; i++)
        {
            Enemy e = EnemyManager.GetRandomEnemy();
            if (e == null)
                break;
            Vector2 p = AtWorld(e.transform.position);
            UnityStub.PointerDown(p.x, p.y);
            Run(0.2f);
        }
        Release();
    }

    static bool FingerShown()
    {
        // Exactly one active finger clone is required, so a second copy fails the check as well.
        return Active("Finger(Clone)").Count == 1;
    }

    static Vector2 FingerAt()
    {
        return At("Canvas/Finger(Clone)");
    }
    #endregion

    [Fact]
    public void Start_ShowsTheLevel_EquippedSkillsFullWallStageProgressAndMusic()
    {
        StartLevel(1, true, Eu_SkillName.FastShoot, Eu_SkillName.ForceSweep);
        Assert.False(IsActive("Canvas/MenuView"));
        Assert.Equal("1", TextOf(Slot(Eu_SkillName.FastShoot) + "/Number"));
        Assert.Equal("1", TextOf(Slot(Eu_SkillName.ForceSweep) + "/Number"));
        // Only the two equipped skills show a count, so any third active Number object fails.
        Assert.Equal(2, Active("Number").Count);
        // The wall starts at full HP, which the bar shows as 1.
        Assert.Equal(1f, Get<Slider>(Main + "HPBar").value);
        Assert.False(IsActive("BGMManager"));

        // The music object is still inactive at the start and is active 0.6 s later.
        Run(0.6f);
        Assert.True(IsActive("BGMManager"));
        Slider stage = Get<Slider>(Main + "StateBar");
        // Stage progress must first leave 0 and then grow, while more enemies appear.
        Assert.True(RunUntil(() => stage.value > 0, 1f));
        float first = stage.value;
        int enemys = EnemyCount();
        Assert.True(enemys > 0);
        Assert.True(RunUntil(() => stage.value > first, 10f));
        Assert.True(EnemyCount() > enemys);
    }

    [Fact]
    public void Shoot_HoldOnTheField_TurnsTheTowerAndFiresArrows_HitsHurt_KillsPay_NotOverUI()
    {
        StartLevel(1, true);
        Enemy e = Spawn("enemy02", 2, 2f);
        Vector3 target = e.transform.position;
        int coins = Saved(Eu_PlayerData.PalyerCoin);
        Transform bow = new GameObject("TestBow").AddComponent<TestBow>().transform;

        Press(AtWorld(target));
        Run(0.1f);
        // Atan2 gives the bearing from tower to target in degrees, from -180 to 180.
        float angle = Mathf.Atan2(target.y - TowerPos.y, target.x - TowerPos.x) * Mathf.Rad2Deg;
        // Adding 540, taking % 360 and subtracting 180 wraps the difference into [-180, 180). For
        // example, eulerAngles.z = 359 against angle = -1 gives 900 % 360 - 180 = 0, so the two
        // agree.
        Assert.InRange((Find("Tower").transform.eulerAngles.z - angle + 540f) % 360f - 180f, -1f, 1f);
        // The debug bow at the origin turns its x axis to the held pointer as well.
        angle = Mathf.Atan2(target.y, target.x) * Mathf.Rad2Deg;
        Assert.InRange((bow.eulerAngles.z - angle + 540f) % 360f - 180f, -1f, 1f);
        Assert.NotEmpty(Active("normal_bullet"));

        Assert.True(RunUntil(() => e.HP < e.Max_HP, 1f));
        Slider bar = Active("LifeBar(Clone)").Single().GetComponent<Slider>();
        // The life bar's value must match the HP fraction to three decimals.
        Assert.Equal((float)e.HP / e.Max_HP, bar.value, 3);

        Assert.True(RunUntil(() => !e.gameObject.activeSelf, 3f));
        // Stage 1 shares 360 coins among 12 enemies, so one kill pays exactly 30.
        Assert.Equal(coins + KillReward, Saved(Eu_PlayerData.PalyerCoin));
        Release();

        // Waiting until no arrow is left means any arrow seen after pressing over the HP bar would
        // be a new one; pressing over UI must fire none.
        Assert.True(RunUntil(() => Active("normal_bullet").Count == 0, 2f));
        Press(At(Main + "HPBar"));
        Run(0.5f);
        Assert.Empty(Active("normal_bullet"));
        Release();
    }

    [Fact]
    public void Enemies_MeleeRangedAndBoomHurtTheWall_AtZeroTheFailScreen_EnemiesCleared()
    {
        // Normal: the wall has 20 HP; a boom takes 6, enemy10's blow 3, an enemy bullet 1.
        Save(Eu_PlayerData.Difficulty, 1);
        StartLevel(1, false);
        Slider hp = Get<Slider>(Main + "HPBar");
        Spawn("enemy04", 4, -4.5f);
        Spawn("enemy10", 3, -6f);
        Spawn("enemy03", 1, -1.5f);

        List<int> hits = new List<int>();
        bool bullet = false, boom = false;
        float last = hp.value;
        bool failed = RunUntil(() =>
        {
            // The |= keeps each flag true once an enemy bullet or a boom effect has been seen in
            // any frame.
            bullet |= Active("enemy_bullet").Count > 0;
            boom |= Active("boom_eff").Count > 0;
            if (hp.value < last)
            {
                // hp.value is the remaining fraction of 20 HP, so a drop times 20 gives the HP
                // lost. For example, 1.0 falling to 0.7 records 6, the boom's damage.
                hits.Add(Mathf.RoundToInt((last - hp.value) * 20));
                last = hp.value;
            }
            return IsActive(Final + "FailPart");
        }, 20f);

        Assert.True(failed);
        Assert.Contains(6, hits);
        Assert.Contains(3, hits);
        Assert.Contains(1, hits);
        Assert.True(bullet);
        Assert.True(boom);
        Assert.False(IsActive(Final + "WinPart"));
        // Failing the level clears the field, so no enemy is left and the manager reports all
        // dead.
        Assert.Equal(0, EnemyCount());
        Assert.True(EnemyManager.IsAllEnemyDie);
    }

    [Fact]
    public void Enemies_SplitOneLeavesTwo_InvisibleOneFades()
    {
        StartLevel(1, false);
        Enemy ghost = Spawn("enemy06", 0, 6f);
        Enemy big = Spawn("enemy08", 3, 2f);

        // Holding the pointer on enemy08 fires at it until it is gone, after which two enemy08_1
        // must be active.
        Press(AtWorld(big.transform.position));
        Assert.True(RunUntil(() => !big.gameObject.activeSelf, 5f));
        Assert.Equal(2, Active("enemy08_1").Count);
        Release();

        SpriteRenderer model = ghost.transform.Find("model").GetComponent<SpriteRenderer>();
        // The invisible enemy's sprite alpha must start falling within 5 s and reach 0 within 3 s
        // more, with its shadow then hidden.
        Assert.True(RunUntil(() => model.color.a < 1f, 5f));
        Assert.True(RunUntil(() => model.color.a == 0f, 3f));
        Assert.False(ghost.transform.Find("shadow").gameObject.activeSelf);
    }

    [Fact]
    public void Drops_AKillMayDropASkill_ThePointerOverItAddsOneToItsBar()
    {
        StartLevel(1, false);
        GameObject pickup = null;
        // Drops are not certain, so this repeats up to 40 rounds of A (spawn) and K (kill) until a
        // SkillItem appears.
        for (int round = 0; round < 40 && pickup == null; round++)
        {
            Key(KeyCode.A);
            Key(KeyCode.K);
            pickup = Active("SkillItem").FirstOrDefault();
        }
        Assert.NotNull(pickup);
        // The icon sprite is named icon_ plus the skill, and the rest must match an Eu_SkillName
        // member, or Enum.Parse throws.
        string name = pickup.GetComponent<SkillItem>().Icon.sprite.name.Replace("icon_", "");
        string slot = Slot((Eu_SkillName)System.Enum.Parse(typeof(Eu_SkillName), name));
        Assert.False(IsActive(slot));

        Camera ui = Find("Canvas").GetComponent<Canvas>().worldCamera;
        // The pickup is reached through the canvas camera's screen point; the pointer only moves
        // there, with no press.
        Move(ui.WorldToScreenPoint(pickup.transform.position));
        Assert.False(pickup.activeInHierarchy);
        Assert.True(IsActive(slot));
        Assert.Equal("1", TextOf(slot + "/Number"));
    }

    [Fact]
    public void Win_AfterTheLastSpawnAndDeath_StageUp_BackOpensTheMenuAtTheNewStage()
    {
        StartLevel(1, true);
        bool won = RunUntil(() =>
        {
            // Every 30th frame the K key kills everything on the field, so the spawns run out and
            // the win can come.
            if (Time.frameCount % 30 == 0)
                UnityStub.PressKey(KeyCode.K);
            return IsActive(Final + "WinPart");
        }, 90f);

        Assert.True(won);
        Assert.False(IsActive(Final + "FailPart"));
        // The win raises both the current and the highest stage from 1 to 2.
        Assert.Equal(2, Saved(Eu_PlayerData.CurrentGameState));
        Assert.Equal(2, Saved(Eu_PlayerData.TrueGameState));

        Run(0.5f);
        Click(At(Final + "BackButton"));
        Run(0.1f);
        Assert.Equal("Stage 2", TextOf("Canvas/MenuView/ShowPart/StageText"));
    }

    [Fact]
    public void Tutorial_FingerOnTheEnemy_ThenFire_ThenRockSpine_EndsInTheWin()
    {
        Boot();
        Click(At("Canvas/MenuView/ShowPart/StartButton"));

        // 1: the finger on the enemy, over a mask; pressing it lets the player shoot.
        Assert.True(RunUntil(FingerShown, 5f));
        Enemy first = EnemyManager.GetRandomEnemy();
        Assert.True(IsActive("Canvas/TopBar/Mask"));
        // The first tutorial finger must sit near the enemy's screen position.
        Assert.True(Near(AtWorld(first.transform.position), FingerAt()));
        Click(FingerAt());
        Run(0.1f);
        Assert.False(FingerShown());
        Assert.False(IsActive("Canvas/TopBar/Mask"));
        ShootAll(10f);
        Assert.True(EnemyManager.IsAllEnemyDie);

        // 2: the finger on the Fire slot; the aimed bar stays masked.
        Assert.True(RunUntil(FingerShown, 5f));
        Assert.True(Near(At(Slot(Eu_SkillName.Fire)), FingerAt()));
        // Only the aimed-skill mask is shown; the immediate-skill mask stays hidden.
        Assert.True(IsActive(Main + "AppointMask"));
        Assert.False(IsActive(Main + "ImmediateMask"));
        Click(FingerAt());
        Run(0.1f);
        // Selecting Fire brings up the energy bar.
        Click(At(Slot(Eu_SkillName.Fire)));
        Assert.True(IsActive(Main + "EnergyBar"));
        ShootAll(20f);
        Assert.True(EnemyManager.IsAllEnemyDie);

        // 3: the finger from the RockSpine slot to an enemy; it takes a click after its first pass,
        // a few seconds on.
        string rock = Slot(Eu_SkillName.RockSpine);
        Assert.True(RunUntil(FingerShown, 5f));
        Assert.True(Near(At(rock), FingerAt()));
        Click(FingerAt());
        Run(0.1f);
        // The first click does not remove the finger; after 4 s a second click does.
        Assert.True(FingerShown());
        Run(4f);
        Click(FingerAt());
        Run(0.1f);
        Assert.False(FingerShown());

        // Up to 12 casts are made, each a drag from the RockSpine slot onto an enemy. The slot's
        // count still reads 1 after each cast, and 1.1 s passes between them.
        for (int i = 0; i < 12 && !EnemyManager.IsAllEnemyDie; i++)
        {
            Vector3 target = EnemyManager.GetRandomEnemy().transform.position;
            Press(At(rock));
            Move(AtWorld(target));
            Release();
            Assert.Equal("1", TextOf(rock + "/Number"));
            Run(1.1f);
        }
        Assert.True(RunUntil(() => IsActive(Final + "WinPart"), 2f));
        // Winning the tutorial leaves both stage values at 1.
        Assert.Equal(1, Saved(Eu_PlayerData.CurrentGameState));
        Assert.Equal(1, Saved(Eu_PlayerData.TrueGameState));
    }

    [Fact]
    public void DebugKeys_ASpawnsFiveTestEnemiesOneARow_KKillsThemAll()
    {
        StartLevel(1, false);
        // The id is padded to two digits, so id 3 gives the name enemy03.
        string kind = string.Format("enemy{0:00}", SpawnManager.Instance.TestEnemyId);

        Key(KeyCode.A);
        List<GameObject> enemys = Active(kind);
        Assert.Equal(5, enemys.Count);
        // The enemies' bottoms are sorted from highest to lowest y and must match RowY to three
        // decimals, one enemy to each row.
        List<float> rows = enemys.Select(e => e.GetComponent<Enemy>().Bottom.position.y).OrderByDescending(y => y).ToList();
        for (int i = 0; i < 5; i++)
            Assert.Equal(RowY[i], rows[i], 3);

        // K must remove all five test enemies at once.
        Key(KeyCode.K);
        Assert.Equal(0, EnemyCount());
        Assert.True(EnemyManager.IsAllEnemyDie);
    }
}
