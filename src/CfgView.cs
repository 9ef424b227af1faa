/*
 * A settings view that pauses the game while open and writes the player's choices to PlayerData.
 * It offers music and sound sliders, a difficulty toggle pair and a credits panel. Opening hides
 * the other views, sets timeScale to 0 and fades the music out while remembering its position, and
 * ReturnClick restores all of these. The slider press and release handlers show a percentage label
 * while dragging and save the value as an integer from 0 to 100 on release. MenuClick instead
 * quits the current stage and opens the menu view.
 */
using UnityEngine;
using UnityEngine.UI;

public class CfgView : BaseView
{
    public Button ReturnButton;

    public Button MenuButton;
    public Button CreditButton;
    public Button CreditReturnButton;

    public GameObject CreditPart;
    public GameObject NormalPart;

    public Slider MusicSlider;
    public Slider SoundEffSlider;
    public Text VolumeText;

    public Text CreditTittleText;
    public Text CreditText;

    public Toggle[] DToggle;



    internal override void StartCallBack()
    {
        ReturnButton.onClick.AddListener(ReturnClick);
        MenuButton.onClick.AddListener(MenuClick);
        CreditButton.onClick.AddListener(CreditClick);
        CreditReturnButton.onClick.AddListener(CreditReturnClick);

        MusicSlider.onValueChanged.AddListener(OnMusicValueChange);
        SoundEffSlider.onValueChanged.AddListener(OnSoundEffValueChange);
    }

    public void MusicDown()
    {
		// While the music slider is held, the music fades in from the 25-second mark so the level
		// can be heard.
		BGMManager.Instance.StartPlayFade(25);
        VolumeText.gameObject.SetActive(true);

	}

    public void MusicUp()
    {
        // Fades the preview out again, then stores the slider value; for example, 0.578 is
        // truncated to 57.
        BGMManager.Instance.StopPlayFade();
		PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.MusicVolume, (int)(MusicSlider.value * 100));
        VolumeText.gameObject.SetActive(false);
	}

    public void SoundEffDown()
    {
        VolumeText.gameObject.SetActive(true);
    }

    public void SoundEffUp()
    {
        VolumeText.gameObject.SetActive(false);

		PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.SoundEffVolume, (int)(SoundEffSlider.value * 100));

		// Plays a sample sound as feedback on release, bypassing the cooldown.
		SoundManager.Instance.PlayClipNoCollDown(Eu_SoundEff.HitArrow);
    }

	private void OnMusicValueChange(float change) {
        // Live volume goes through VolumeChange, which is ignored while a fade-in is running.
        BGMManager.Instance.VolumeChange(change);
        VolumeText.text = string.Format("{0}%", (int)(change * 100));

    }
	private void OnSoundEffValueChange(float change)
    {
		VolumeText.text = string.Format("{0}%", (int)(change * 100));
	}

    internal override void OpenCallBack()
    {
        CreditPart.SetActive(false);
        NormalPart.SetActive(true);

        // The menu button is hidden when the menu view or the final view is already open.
        if (ViewManager.IsViewOpen(Eu_ViewName.MenuView) || ViewManager.IsViewOpen(Eu_ViewName.StateFinalView))
        {
            MenuButton.gameObject.SetActive(false);
        }
        else {
            MenuButton.gameObject.SetActive(true);
        }
        ViewManager.AllViewVisable(false);
        // A timeScale of 0 pauses scaled-time gameplay, while BGM fades use real time and still
        // run.
        Time.timeScale = 0;
        Visable(true);
        transform.SetAsLastSibling();

        int musicvalue=PlayerData.Instance.GetPlayerData(Eu_PlayerData.MusicVolume);
        int soundeff = PlayerData.Instance.GetPlayerData(Eu_PlayerData.SoundEffVolume);
        MusicSlider.value = musicvalue / 100f;
        SoundEffSlider.value = soundeff / 100f;
        // Passing true saves the playback position so ReturnClick can resume from it.
        BGMManager.Instance.StopPlayFade(true);

        var c=	ConfigManager.Instance;
        int language = PlayerData.Instance.GetPlayerData(Eu_PlayerData.Language);
        CreditTittleText.text = c.GetLanguageText(Eu_Text.CreditTittle,language);
		CreditText.text = string.Format("{0}:\nSam Rivera\n\n{1}:\nSam Rivera\n\n{2}:\nLa libellule by Nightfield(c) copyright 2017 Licensed under a Creative Commons Attribution(3.0) license.http://music.example/files/Nightfield/57104 ",
										c.GetLanguageText(Eu_Text.Programme,language), c.GetLanguageText(Eu_Text.Art,language), c.GetLanguageText(Eu_Text.Music, language));

        VolumeText.gameObject.SetActive(false);

        int difficulty=PlayerData.Instance.GetPlayerData(Eu_PlayerData.Difficulty);
        // Any difficulty other than 0 shows the second toggle as on.
        bool is_easy = difficulty == 0;
        DToggle[0].isOn = is_easy;
        DToggle[1].isOn = !is_easy;
        // Listeners are removed before being added again so that repeated openings don't stack
        // duplicate handlers.
        DToggle[0].onValueChanged.RemoveListener(OnToggleChangeA);
        DToggle[1].onValueChanged.RemoveListener(OnToggleChangeB);
        DToggle[0].onValueChanged.AddListener(OnToggleChangeA);
        DToggle[1].onValueChanged.AddListener(OnToggleChangeB);
    }

    void OnToggleChangeA(bool bo) {
        if (bo) {
            PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.Difficulty, 0);
        }
    }

    void OnToggleChangeB(bool bo)
	{
		if (bo)
		{
			PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.Difficulty, 1);
		}
	}

    void ReturnClick()
    {
        // Music resumes only when returning to gameplay; over the menu or final views the fade-out
        // stays in place.
        if (!ViewManager.IsViewOpen(Eu_ViewName.MenuView)&& !ViewManager.IsViewOpen(Eu_ViewName.StateFinalView))
        {
            BGMManager.Instance.StartPlayFade();
        }
        ViewManager.AllViewVisable(true);
        ViewManager.Close(Eu_ViewName.CfgView);
        Time.timeScale = 1;
    }
    void CreditClick()
    {
        CreditPart.SetActive(true);
        NormalPart.SetActive(false);
    }
    void CreditReturnClick()
    {
        CreditPart.SetActive(false);
        NormalPart.SetActive(true);
    }
    void MenuClick()
    {
        ViewManager.AllViewVisable(true);
        // Quits the stage before closing the views and opening the menu, then sets timeScale back
        // to 1.
        GameLoader.Instance.StateQuit();
        ViewManager.Close(Eu_ViewName.CfgView);
        ViewManager.CloseAll();
        ViewManager.Open(Eu_ViewName.MenuView);
        Time.timeScale = 1;
    }
}
