/*
 * One entry in the upgrade menu, bound to a player-data level key. SetSkill finds the skill by
 * dropping "Level" from the key name and hides the entry for a locked skill. It then shows the
 * equip marker, the icons and, through Flush, the upgrade text and cost. Clicking the button tries
 * an upgrade and asks the owning MenuView to refresh. Clicking the icon starts a drag for a skill
 * that is not equipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UpgradeItem : MonoBehaviour
{
    Button button;
    public Text Coin;
    public Eu_PlayerData data;
    public Eu_SkillName s_name;
    public GameObject EquipIcon; //在技能主界面上显示
    public Image Icon;
    public Image BackGround;
    MenuView motherView;
    public Text Message1;
    public Text Message2;
    public GameObject EnergyIcon; //意念图标
    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }
    public void SetSkill(Eu_PlayerData p_data,MenuView View)
    {
        motherView = View;
        data = p_data;
        // For example, FireLevel becomes "Fire" and then Eu_SkillName.Fire, so the names in both
        // enums must stay paired.
        s_name = ConfigManager.Instance.StringToEnum<Eu_SkillName>(data.ToString().Replace("Level", string.Empty));
        // Keys from FireLevel to ArcaneWallLevel are checked for unlock. Other keys skip the unlock
        // check and never show the equip marker.
        if (p_data >= Eu_PlayerData.FireLevel && p_data <= Eu_PlayerData.ArcaneWallLevel)
        {
            if (!GameLoader.Instance.IsSkillUnlock(s_name))
            {
                this.gameObject.SetActive(false);
                return;
            }
            FlushEquipInfo();
        }
        else
        {
            EquipIcon.SetActive(false);
        }
        // The entry is reactivated because an earlier call may have hidden it.
        this.gameObject.SetActive(true);

        BackGround.sprite = GameObjectPool.Instance.GetSkillBackGroundIcon(s_name);
        BackGround.SetNativeSize();
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(s_name);
        Icon.SetNativeSize();
        Icon.rectTransform.anchoredPosition = Vector3.zero;
        Flush();
    }

    public void FlushEquipInfo()
    {
        // The marker is cleared first, so a skill that was unequipped loses it.
        EquipIcon.SetActive(false);
        List<Eu_SkillName> lst = PlayerData.Instance.GetEquipSkills();
        for (int i = 0; i < lst.Count; i++)
        {
            if (s_name == lst[i])
            {
                EquipIcon.SetActive(true);
                break;
            }
        }
    }

    public void Flush()
    {
        bool isCanUpgrade = PlayerData.Instance.IsCanUpgrade(data);
        // The button is clickable only while PlayerData allows the upgrade, so OnClick is not
        // reached otherwise.
        button.interactable = isCanUpgrade;
        SkillAttr sa = ConfigManager.Instance.GetOneSkillInfo(s_name);
        bool isMax;
        string[] str = sa.GetIncreaseText(data, out isMax);
        // An empty first line hides Message1, while the second line is always shown.
        if (string.IsNullOrEmpty(str[0]))
            Message1.gameObject.SetActive(false);
        else
        {
            Message1.gameObject.SetActive(true);
            Message1.text = str[0];
        }
        Message2.text = str[1];
        // The energy icon appears only for these four skills.
        EnergyIcon.SetActive((data == Eu_PlayerData.FireLevel) || (data == Eu_PlayerData.LaserLevel) || (data == Eu_PlayerData.ShuRiKenLevel) || (data == Eu_PlayerData.FastShootLevel));
        if (isMax)
        {
            // At max level the cost field shows MAX instead of a price.
            Coin.text = "MAX";
        }
        else
        {
            int coin_need = PlayerData.Instance.GetUpgradeNeedCoin(data);
            Coin.text = string.Format("{0}", coin_need);
        }
    }
    void OnClick()
    {
        bool isSucceed = PlayerData.Instance.Upgrade(data);
        if (isSucceed)
        {
            // The menu refreshes only when the upgrade succeeds.
            motherView.UpgradeFlush();
        }
    }

    public void OnIconClick()
    {
        // A skill that is already equipped cannot be dragged again.
        if (EquipIcon.gameObject.activeSelf)
            return;
        // Only Fire to ArcaneWall can be dragged, so Arrow, WallHP and CanEquipSkill never are.
        if (s_name >= Eu_SkillName.Fire && s_name <= Eu_SkillName.ArcaneWall)
        {
            SoundManager.Instance.PlayClip(Eu_SoundEff.UI_IconClick);
            GameObjectPool.Instance.GetObject("drag_item").GetComponent<DragItem>().Init(s_name);
        }
    }
}
