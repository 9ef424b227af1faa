/*
 * The menu between levels: upgrades, the five equip slots, a preview of the coming stage's enemies,
 * the stage number, the start button and a rewarded ad for coins. Each opening reads everything
 * again from PlayerData, so a win or an upgrade shows at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuView : BaseView
{
    #region 数据
    /// <summary>
    /// One entry for each level key from ArrowLevel to ArcaneWallLevel, in that order.
    /// </summary>
    public UpgradeItem[] UpgradeItems;
    public SkillGrid[] SkillGrids;
    public PrevueItem[] PrevueItems;
    public Text StageText;
    public Button StartButton;
    public Button AdButton;
    public GameObject TipsView;
    public Text TipsText;
    public int AdCoin;
    #endregion

    #region 回调
    internal override void StartCallBack()
    {
        StartButton.onClick.AddListener(OnStartClick);
        AdButton.onClick.AddListener(OnAdClick);
    }

    internal override void OpenCallBack()
    {
        for (int i = 0; i < UpgradeItems.Length; i++)
        {
            UpgradeItems[i].SetSkill(Eu_PlayerData.ArrowLevel + i, this);
        }

        int stage = PlayerData.Instance.GetPlayerData(Eu_PlayerData.TrueGameState);
        int open_slots = ConfigManager.Instance.GetEquipSlotNumber(stage);
        for (int i = 0; i < SkillGrids.Length; i++)
        {
            if (i < open_slots)
            {
                SkillGrids[i].LoadSkill(i + 1);
                PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.EquipSkill1 + i, FlushEquipInfo);
            }
            else
            {
                SkillGrids[i].ShowLock();
            }
        }
        // The slot that this stage opened is marked new while it is empty.
        if (stage > 0 && open_slots > ConfigManager.Instance.GetEquipSlotNumber(stage - 1)
            && PlayerData.Instance.GetPlayerData(Eu_PlayerData.EquipSkill1 + open_slots - 1) == (int)Eu_SkillName.None)
        {
            SkillGrids[open_slots - 1].ShowNewIcon();
        }

        int[] enemys = SpawnManager.Instance.ConfirmSpawnEnemys();
        for (int i = 0; i < PrevueItems.Length; i++)
        {
            PrevueItems[i].LoadEnemyImage(enemys[i]);
        }

        StageText.text = string.Format("{0} {1}", ConfigManager.Instance.GetLanguageText(Eu_Text.Stage, -1),
            PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState));
    }
    #endregion

    #region 方法
    public void UpgradeFlush()
    {
        foreach (UpgradeItem item in UpgradeItems)
        {
            if (item.gameObject.activeSelf)
            {
                item.Flush();
            }
        }
    }

    void FlushEquipInfo()
    {
        foreach (UpgradeItem item in UpgradeItems)
        {
            item.FlushEquipInfo();
        }
    }

    void OnStartClick()
    {
        StartButton.interactable = false;
        GameLoader.Instance.StartState();
    }

    void OnAdClick()
    {
        if (!ADManager.Instance.ShowAd(OnAdFinish))
        {
            ShowTips(Eu_Text.NetworkTips);
        }
    }

    void OnAdFinish(bool can_reward)
    {
        if (!can_reward)
        {
            return;
        }
        int coin = PlayerData.Instance.GetPlayerData(Eu_PlayerData.PalyerCoin);
        PlayerData.Instance.PlayerDataSetValue(Eu_PlayerData.PalyerCoin, coin + AdCoin);
        UpgradeFlush();
        ShowTips(Eu_Text.GetCoinTips);
    }

    void ShowTips(Eu_Text text)
    {
        TipsText.text = ConfigManager.Instance.GetLanguageText(text, -1);
        // Turning it off and on restarts its fade.
        TipsView.SetActive(false);
        TipsView.SetActive(true);
    }
    #endregion
}
