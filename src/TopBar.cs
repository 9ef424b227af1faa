/*
 * Shows the player's coin count, refreshed through a change subscription, and toggles a mask.
 * Awake sets the static Instance before Start registers the coin callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TopBar : MonoBehaviour
{
    public Text CoinText;
    public static TopBar Instance;
    public GameObject Mask;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Mask.SetActive(false);
        PlayerData.Instance.NotifyWhenDataChange(Eu_PlayerData.PalyerCoin, CoinChange);
        // Fills the text at startup instead of waiting for a change notification.
        CoinChange();
    }

    private void CoinChange()
    {
        int nowCoin = PlayerData.Instance.GetPlayerData(Eu_PlayerData.PalyerCoin);
        CoinText.text = nowCoin.ToString();
    }

    public void CfgClick()
    {

        ViewManager.Open(Eu_ViewName.CfgView);
    }
    public void ShowMask(bool is_show)
    {
        // Last sibling draws on top of the other UI siblings, so the mask covers them.
        transform.SetAsLastSibling();

        Mask.gameObject.SetActive(is_show);
    }
}
