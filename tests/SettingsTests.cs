/*
 * The settings from the top bar, and the progress that a restart keeps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : SceneTest
{
    #region 数据
    const string Cfg = "Canvas/CfgView/ShowPart/NormalPart/";

    static void OpenSettings()
    {
        // The short run lets the view open. The return button being active is the proof that it
        // did.
        Click(At("Canvas/TopBar/CfgButton"));
        Run(0.1f);
        Assert.True(IsActive(Cfg + "ReturnButton"));
    }

    static void CloseSettings()
    {
        Click(At(Cfg + "ReturnButton"));
        // 0.7 s covers the closing, after which the tests expect CfgView to be gone from the
        // scene.
        Run(0.7f);
    }

    static AudioSource Audio(string root)
    {
        // BGMManager and SoundManager are root objects whose AudioSource volume follows the saved
        // settings.
        return Find(root).GetComponent<AudioSource>();
    }
    #endregion

    [Fact]
    public void Settings_Pause_VolumesSavedOnRelease_Credits_ReturnResumes()
    {
        Boot();
        OpenSettings();
        // Settings pause the game. From the menu the MenuButton stays hidden, as does the menu
        // itself.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(IsActive(Cfg + "MenuButton"));
        Assert.False(IsActive("Canvas/MenuView/ShowPart"));

        // The slider is 400 px wide: its centre is 0.5. Music fades in for a second while pressed.
        Vector2 music = At(Cfg + "MusicSlider");
        // 100 px left of centre is 0.25. The 1.2 s run outlasts the fade, so the later drag to the
        // centre leaves 0.5 on the source.
        Press(new Vector2(music.x - 100, music.y));
        Run(1.2f);
        Move(music);
        Assert.Equal(0.5f, Audio("BGMManager").volume, 3);
        Assert.Equal("50%", TextOf(Cfg + "VolumeText"));
        // While the pointer is held, the save keeps its default of 100; the new value is written
        // only on release.
        Assert.Equal(100, Saved(Eu_PlayerData.MusicVolume));
        Release();
        Assert.Equal(50, Saved(Eu_PlayerData.MusicVolume));

        Vector2 sound = At(Cfg + "SoundEffSlider");
        // +100 px is 0.75 and +160 px is 0.9. Again the save changes only on release, to 90.
        Press(new Vector2(sound.x + 100, sound.y));
        Move(new Vector2(sound.x + 160, sound.y));
        Assert.Equal(100, Saved(Eu_PlayerData.SoundEffVolume));
        Release();
        Assert.Equal(90, Saved(Eu_PlayerData.SoundEffVolume));
        Assert.Equal(0.9f, Audio("SoundManager").volume, 3);

        // Credits replace the normal part, hiding its return button, until the credits' own return
        // is pressed.
        Click(At(Cfg + "CreditButton"));
        Assert.True(IsActive("Canvas/CfgView/ShowPart/CreditPart"));
        Assert.False(IsActive(Cfg + "ReturnButton"));
        Assert.Contains("Programming", TextOf("Canvas/CfgView/ShowPart/CreditPart/CreditText"));
        Click(At("Canvas/CfgView/ShowPart/CreditPart/CreditReturnButton"));
        Assert.False(IsActive("Canvas/CfgView/ShowPart/CreditPart"));

        CloseSettings();
        // Closing unpauses, destroys CfgView and brings the menu back.
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("Canvas/CfgView"));
        Assert.True(IsActive("Canvas/MenuView/ShowPart"));

        // A fade-in stopped halfway leaves later volume changes in force.
        BGMManager.Instance.StartPlayFade(0);
        UnityStub.Frame();
        BGMManager.Instance.StopPlayFade();
        Run(0.5f);
        BGMManager.Instance.VolumeChange(0.3f);
        Assert.Equal(0.3f, Audio("BGMManager").volume, 3);
    }

    [Fact]
    public void Settings_DifficultyIsSaved_TheNextLevelsWallFollows()
    {
        Save(Eu_PlayerData.CurrentGameState, 1);
        Save(Eu_PlayerData.TrueGameState, 1);
        // The save is set before boot, so the view starts with Normal selected.
        Save(Eu_PlayerData.Difficulty, 1);
        Boot();
        OpenSettings();
        Toggle easy = Get<Toggle>(Cfg + "EasyToggle"), normal = Get<Toggle>(Cfg + "NormalToggle");
        Assert.False(easy.isOn);
        Assert.True(normal.isOn);

        // Clicking Easy saves 0 at once, and the two toggles exclude each other.
        Click(At(Cfg + "EasyToggle"));
        Assert.Equal(0, Saved(Eu_PlayerData.Difficulty));
        Assert.True(easy.isOn);
        Assert.False(normal.isOn);
        CloseSettings();

        // Easy: 30 HP (Normal 20), so enemy02's first blow leaves 29/30.
        PressStart(false);
        Slider hp = Get<Slider>("Canvas/MainView/ShowPart/HPBar");
        Spawn("enemy02", 2, -6f);
        // The test waits for the first drop below full instead of a fixed time.
        Assert.True(RunUntil(() => hp.value < 1f, 4f));
        Assert.Equal(29f / 30f, hp.value, 3);
    }

    [Fact]
    public void Settings_MenuDuringALevel_StopsSpawning_ClearsEnemies_OpensTheMenu()
    {
        StartLevel(1, true);
        // With spawning on, enemies appear within 2 s. Menu then unpauses and clears them at once;
        // a further 15 s of frames shows spawning does not resume.
        Assert.True(RunUntil(() => EnemyCount() > 0, 2f));
        OpenSettings();
        Assert.Equal(0f, Time.timeScale);

        Click(At(Cfg + "MenuButton"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, EnemyCount());
        Run(0.7f);
        Assert.True(IsActive("Canvas/MenuView/ShowPart/StartButton"));
        // MainView is destroyed, not just hidden.
        Assert.Null(Find("Canvas/MainView"));
        Run(15f);
        Assert.Equal(0, EnemyCount());
    }

    [Fact]
    public void Progress_ARestartKeepsCoinsLevelsStageEquipsAndSettings()
    {
        Save(Eu_PlayerData.PalyerCoin, 500);
        Save(Eu_PlayerData.CurrentGameState, 3);
        Save(Eu_PlayerData.TrueGameState, 3);
        Boot();
        // The first upgrade costs 100 of the 500 coins. That is why the restart shows 400 coins
        // and a next price of 200.
        Click(At("Canvas/MenuView/ShowPart/UpgradeItem0"));
        PlayerData data = PlayerData.Instance;
        // Equips and settings are written through PlayerData, not the UI, and must all come back
        // from the save.
        data.PlayerDataSetValue(Eu_PlayerData.EquipSkill1, (int)Eu_SkillName.Laser);
        data.PlayerDataSetValue(Eu_PlayerData.EquipSkill3, (int)Eu_SkillName.Tracer);
        data.PlayerDataSetValue(Eu_PlayerData.MusicVolume, 40);
        data.PlayerDataSetValue(Eu_PlayerData.SoundEffVolume, 60);
        data.PlayerDataSetValue(Eu_PlayerData.Difficulty, 1);

        Restart();
        string menu = "Canvas/MenuView/ShowPart/";
        Assert.Equal("400", TextOf("Canvas/TopBar/CoinText"));
        Assert.Equal("200", TextOf(menu + "UpgradeItem0/Coin"));
        Assert.Equal("Stage 3", TextOf(menu + "StageText"));
        Assert.Equal("icon_Laser", SpriteOf(menu + "SkillGrid1/Icon"));
        // Slot 2 was never set, so its icon stays hidden.
        Assert.False(IsActive(menu + "SkillGrid2/Icon"));
        Assert.Equal("icon_Tracer", SpriteOf(menu + "SkillGrid3/Icon"));
        Assert.True(IsActive(menu + "UpgradeItem4/EquipIcon"));
        Assert.Equal(0.6f, Audio("SoundManager").volume, 3);

        OpenSettings();
        // The saved 40 and 60 come back as slider values 0.4 and 0.6, and difficulty 1 is Normal.
        Assert.Equal(0.4f, Get<Slider>(Cfg + "MusicSlider").value, 3);
        Assert.Equal(0.6f, Get<Slider>(Cfg + "SoundEffSlider").value, 3);
        Assert.True(Get<Toggle>(Cfg + "NormalToggle").isOn);
        Assert.False(Get<Toggle>(Cfg + "EasyToggle").isOn);
    }
}
