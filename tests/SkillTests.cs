/*
 * The skills from the level's bars through the scene: immediate skills are clicked, aimed skills
 * pressed, dragged to their target with the range shown and released. Each is equipped once, so
 * using it empties its slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests : SceneTest
{
    #region 数据
    /// <summary>
    /// IsGrey compares with Equals, so only this exact colour counts as locked.
    /// </summary>
    static readonly Color Grey = new Color(0.7f, 0.7f, 0.7f, 1);

    static bool IsGrey(Eu_SkillName skill)
    {
        return Get<Image>(Slot(skill)).color.Equals(Grey);
    }

    static float Green(Enemy e)
    {
        // The drag test expects this green channel to be 0.5 on an enemy inside the range and 1
        // elsewhere.
        return e.transform.Find("model").GetComponent<SpriteRenderer>().color.g;
    }
    #endregion

    [Theory]
    [InlineData(Eu_SkillName.Fire, "fire_bullet")]
    [InlineData(Eu_SkillName.Laser, "laser")]
    [InlineData(Eu_SkillName.FastShoot, "fast_bullet")]
    [InlineData(Eu_SkillName.ShuRiKen, "shu_ri_ken_bullet")]
    [InlineData(Eu_SkillName.Tracer, "tracer_bullet")]
    public void Immediate_ClickHurtsEnemiesAndUsesOne_WhileItRunsTheOthersAreGreyAndRefuse(Eu_SkillName skill, string shot)
    {
        // BladeStome is the second skill, whose slot is checked for greying while the first skill
        // runs.
        StartLevel(1, false, skill, Eu_SkillName.BladeStome);
        Enemy e = Spawn("enemy10", 2, 2f);
        bool aimed = skill == Eu_SkillName.Fire || skill == Eu_SkillName.Laser || skill == Eu_SkillName.ShuRiKen;
        // Tracer is the only one of these that doesn't grey the other slot, so its test ends after
        // the hit.
        bool locks = skill != Eu_SkillName.Tracer;
        string other = Slot(Eu_SkillName.BladeStome);

        Click(At(Slot(skill)));
        Assert.False(IsActive(Slot(skill)));
        Assert.Equal(locks, IsGrey(Eu_SkillName.BladeStome));

        // Fire, Laser and ShuRiKen shoot where the pointer is held; FastShoot and Tracer find the enemies.
        if (aimed)
            Press(AtWorld(e.transform.position));
        bool seen = false;
        Assert.True(RunUntil(() =>
        {
            // A shot may exist only for a few frames, so its presence is recorded on any frame
            // rather than checked at the end.
            seen |= Active(shot).Count > 0;
            return e.HP < e.Max_HP;
        }, 4f));
        Assert.True(seen);
        // While the skill runs, no normal_bullet is expected.
        Assert.Empty(Active("normal_bullet"));
        if (aimed)
            Release();
        if (!locks)
            return;

        // Pressing the greyed BladeStome slot shows no range and leaves its count at 1.
        Press(At(other));
        Assert.False(IsActive("SkillRange"));
        Release();
        Assert.Equal("1", TextOf(other + "/Number"));

        // Aimed skills are held again so they keep running until the other slot loses its grey,
        // within 5 s.
        if (aimed)
            Press(AtWorld(e.transform.position));
        Assert.True(RunUntil(() => !IsGrey(Eu_SkillName.BladeStome), 5f));
        Release();
    }

    [Theory]
    [InlineData(Eu_SkillName.RockSpine, "CircleRange")]
    [InlineData(Eu_SkillName.ForceSweep, "LineRangeTra/LineRange")]
    [InlineData(Eu_SkillName.BladeStome, "CircleRange")]
    [InlineData(Eu_SkillName.SlowDown, "RectRange")]
    [InlineData(Eu_SkillName.ArcaneWall, "RectRange")]
    public void Aimed_PressShowsTheRange_DragTurnsEnemiesInItRed_ReleaseCasts(Eu_SkillName skill, string range)
    {
        StartLevel(1, false, skill, Eu_SkillName.Fire);
        // e is off the tower's line of fire (y 0.3), so ForceSweep has to be aimed.
        Enemy e = Spawn("enemy02", 3, 2f);
        Enemy far = Spawn("enemy02", 0, 9f);

        // Pressing an aimed slot hides it and shows SkillRange with the named child given a width.
        Press(At(Slot(skill)));
        Assert.False(IsActive(Slot(skill)));
        Assert.True(IsActive("SkillRange"));
        Assert.True(Get<SpriteRenderer>("SkillRange/" + range).size.x > 0);

        Move(AtWorld(e.transform.position));
        Move(AtWorld(e.transform.position));
        // Inside the range the enemy's model is tinted to green 0.5, while far at x 9 keeps 1.
        // Release removes the tint.
        Assert.Equal(0.5f, Green(e));
        Assert.Equal(1f, Green(far));

        float x = e.transform.position.x;
        Release();
        Assert.False(IsActive("SkillRange"));
        Assert.Equal(1f, Green(e));

        switch (skill)
        {
            case Eu_SkillName.SlowDown:
                // Over 1 s the slowed enemy still moves left, but only 0.5 to 0.75 units.
                Run(1f);
                Assert.InRange(x - e.transform.position.x, 0.5f, 0.75f);
                break;
            case Eu_SkillName.ArcaneWall:
                // ArcaneWall pushes the enemy right by more than 1 within 1 s.
                Run(1f);
                Assert.True(e.transform.position.x > x + 1f);
                break;
            default:
                // Every other skill must hurt e within 2 s.
                Assert.True(RunUntil(() => e.HP < e.Max_HP, 2f));
                break;
        }

        // BladeStome turns the tower's skills off while it runs.
        if (skill == Eu_SkillName.BladeStome)
        {
            Assert.True(IsGrey(Eu_SkillName.Fire));
            // Clicking the greyed Fire slot is refused, leaving its count at 1, and the lock lifts
            // within 7 s.
            Click(At(Slot(Eu_SkillName.Fire)));
            Assert.Equal("1", TextOf(Slot(Eu_SkillName.Fire) + "/Number"));
            Assert.True(RunUntil(() => !IsGrey(Eu_SkillName.Fire), 7f));
        }
    }
}
