/*
 * The menu through the scene: boot, upgrades, equipping by drag, the enemy preview and the
 * rewarded ad.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    #region 数据
    const string Menu = "Canvas/MenuView/ShowPart/";
    const string Coins = "Canvas/TopBar/CoinText";

    /// <summary>
    /// The upgrade entry of a skill: UpgradeItem0 is Arrow, in Eu_SkillName order.
    /// </summary>
    static string Entry(Eu_SkillName skill)
    {
        return Menu + "UpgradeItem" + (int)skill;
    }

    static string Grid(int slot)
    {
        return Menu + "SkillGrid" + slot;
    }

    /// <summary>
    /// Presses a skill's icon, moves over a place and lets go there.
    /// </summary>
    static void Drag(Eu_SkillName skill, string to)
    {
        Press(At(Entry(skill) + "/IconPart/Icon"));
        Move(At(to));
        Run(0.1f);
        Release();
    }
    #endregion

    [Fact]
    public void Boot_OpensTheMenu_WithTheCoinsInTheTopBar()
    {
        Save(Eu_PlayerData.PalyerCoin, 250);
        Boot();

        Assert.True(IsActive(Menu + "StartButton"));
        Assert.Equal("Stage 0", TextOf(Menu + "StageText"));
        Assert.Equal("250", TextOf(Coins));
    }

    [Fact]
    public void Upgrade_PaysAndRefreshes_ShortOfCoinsOrAtMaxNothingChanges()
    {
        // Arrow one level below its cap (11), RockSpine at it; Fire at level 1 costs 100, Arrow at 10 costs 1000.
        Save(Eu_PlayerData.PalyerCoin, 1250);
        Save(Eu_PlayerData.ArrowLevel, 10);
        Save(Eu_PlayerData.RockSpineLevel, 11);
        Boot();
        string fire = Entry(Eu_SkillName.Fire), arrow = Entry(Eu_SkillName.Arrow), rock = Entry(Eu_SkillName.RockSpine);
        Assert.Equal("MAX", TextOf(rock + "/Coin"));
        Assert.False(Get<Button>(rock).interactable);
        Click(At(rock));
        Assert.Equal(11, Saved(Eu_PlayerData.RockSpineLevel));
        Assert.Equal("100", TextOf(fire + "/Coin"));
        Assert.Equal("Damage +0%", TextOf(fire + "/Message1"));

        Click(At(fire));
        Assert.Equal(2, Saved(Eu_PlayerData.FireLevel));
        Assert.Equal(1150, Saved(Eu_PlayerData.PalyerCoin));
        Assert.Equal("200", TextOf(fire + "/Coin"));
        Assert.Equal("Damage +20%", TextOf(fire + "/Message1"));
        Assert.Equal("1150", TextOf(Coins));

        Click(At(arrow));
        Assert.Equal(11, Saved(Eu_PlayerData.ArrowLevel));
        Assert.Equal("MAX", TextOf(arrow + "/Coin"));
        Assert.False(Get<Button>(arrow).interactable);

        // 150 coins left, Fire now costs 200.
        Assert.False(Get<Button>(fire).interactable);
        Click(At(fire));
        Click(At(arrow));
        Assert.Equal(2, Saved(Eu_PlayerData.FireLevel));
        Assert.Equal(11, Saved(Eu_PlayerData.ArrowLevel));
        Assert.Equal(150, Saved(Eu_PlayerData.PalyerCoin));
        Assert.Equal("150", TextOf(Coins));
    }

    [Fact]
    public void Equip_DragOntoAnOpenSlot_PressTheSlotToEmptyIt_LockedSlotsAndEquippedSkillsRefuse()
    {
        // Stage 3: three open slots, nothing equipped yet; Laser and Tracer are unlocked.
        Save(Eu_PlayerData.CurrentGameState, 3);
        Save(Eu_PlayerData.TrueGameState, 3);
        Boot();
        string laser = Entry(Eu_SkillName.Laser);

        Drag(Eu_SkillName.Laser, Grid(1));
        Assert.Equal((int)Eu_SkillName.Laser, Saved(Eu_PlayerData.EquipSkill1));
        Assert.True(IsActive(Grid(1) + "/Icon"));
        Assert.Equal("icon_Laser", SpriteOf(Grid(1) + "/Icon"));
        Assert.True(IsActive(laser + "/EquipIcon"));

        // Equipped: its icon starts no drag.
        Drag(Eu_SkillName.Laser, Grid(2));
        Assert.Equal((int)Eu_SkillName.None, Saved(Eu_PlayerData.EquipSkill2));

        // Let go over no slot; then over the locked fourth slot.
        Drag(Eu_SkillName.Tracer, Menu + "EquipLabel");
        Drag(Eu_SkillName.Tracer, Grid(4));
        Assert.True(IsActive(Grid(4) + "/Lock"));
        Assert.Equal(new[] { Eu_SkillName.Laser }, PlayerData.Instance.GetEquipSkills());
        Assert.False(IsActive(Entry(Eu_SkillName.Tracer) + "/EquipIcon"));

        Click(At(Grid(1)));
        Assert.Equal((int)Eu_SkillName.None, Saved(Eu_PlayerData.EquipSkill1));
        Assert.False(IsActive(Grid(1) + "/Icon"));
        Assert.False(IsActive(laser + "/EquipIcon"));

        // The slot that stage 3 opened shows no new mark beside a skill when the menu opens again.
        Drag(Eu_SkillName.Tracer, Grid(3));
        Restart();
        Assert.False(IsActive(Grid(3) + "/NewIcon"));
    }

    [Fact]
    public void Preview_ShowsTheStagesThreeEnemies_TheSameWhenOpenedAgain()
    {
        // Stage 5 has five enemy kinds to choose three from.
        Save(Eu_PlayerData.CurrentGameState, 5);
        Save(Eu_PlayerData.TrueGameState, 5);
        Boot();
        string[] shown = Prevue();
        int[] enemys = SpawnManager.Instance.ConfirmSpawnEnemys();
        for (int i = 0; i < 3; i++)
            Assert.Equal(string.Format("prevue_enemy{0:00}", enemys[i]), shown[i]);

        // Into the level and back out through the settings' Menu button.
        Click(At(Menu + "StartButton"));
        Run(1f);
        Click(At("Canvas/TopBar/CfgButton"));
        Run(0.1f);
        Click(At("Canvas/CfgView/ShowPart/NormalPart/MenuButton"));
        Run(0.1f);
        Assert.Equal(shown, Prevue());
    }

    static string[] Prevue()
    {
        string[] names = new string[3];
        for (int i = 0; i < 3; i++)
            names[i] = SpriteOf(Menu + "PrevueItem" + i + "/EnemyImage");
        return names;
    }

    [Fact]
    public void RewardedAd_PaysTheMenusAdCoin_NetworkTipWhenNoAdIsReady()
    {
        Boot();
        Run(0.1f);
        int ad_coin = Get<MenuView>("Canvas/MenuView").AdCoin;
        Vector2 button = At(Menu + "AdButton");

        Click(button);
        Assert.Equal(0, Saved(Eu_PlayerData.PalyerCoin));
        UnityStub.Frame();
        Assert.Equal(ad_coin, Saved(Eu_PlayerData.PalyerCoin));
        Assert.Equal(ad_coin.ToString(), TextOf(Coins));
        Assert.True(IsActive(Menu + "TipsView"));
        Assert.Equal(ConfigManager.Instance.GetLanguageText(Eu_Text.GetCoinTips, -1), TextOf(Menu + "TipsView/TipsText"));

        // Three more networks, then none is ready: Google's next ad loads only after its reward.
        for (int i = 0; i < 4; i++)
            Click(button);
        Assert.Equal(ConfigManager.Instance.GetLanguageText(Eu_Text.NetworkTips, -1), TextOf(Menu + "TipsView/TipsText"));
        Assert.True(IsActive(Menu + "TipsView"));
        Run(0.5f);
        Assert.Equal(4 * ad_coin, Saved(Eu_PlayerData.PalyerCoin));

        // Google's next ad, closed before its reward, answers false.
        bool? rewarded = null;
        Assert.True(ADManager.Instance.ShowAd(r => rewarded = r));
        ADManager.Instance.HandleRewardBasedVideoClosed(null, System.EventArgs.Empty);
        Assert.False(rewarded);
    }
}
