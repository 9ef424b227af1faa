/*
 * Equip slot in the skill bar. LoadSkill binds the slot to the player data key EquipSkill plus its
 * index, then shows the stored skill or an empty slot. EquipSkill writes a skill into that key and
 * redraws the slot, and clicking an unlocked slot clears it back to None. ShowLock hides the
 * contents behind a lock icon, and the locked state is read from whether the Lock object is
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

// 技能栏上的一个格子
public class SkillGrid : MonoBehaviour {
    #region 数据
    public Image Icon;
    Eu_PlayerData data;
    public Image BackGround;
    public GameObject Lock;
    public GameObject NewIcon;
    #endregion
    #region 回调
    void Awake() {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    #endregion
    #region 方法
    // 显示上锁图标
    public void ShowLock() {
        NewIcon.gameObject.SetActive(false);
        Icon.gameObject.SetActive(false);
        BackGround.gameObject.SetActive(false);
        Lock.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    public void ShowNewIcon() {
        NewIcon.gameObject.SetActive(true);
    }

    void OnClick() {
        // 如果上锁 不响应
        if (Lock.gameObject.activeSelf) {
            return;
        }
        // 判断是不是 空技能
        if (data == Eu_PlayerData.None) {
            return;
        }
        NewIcon.gameObject.SetActive(false);
        if (Icon.gameObject.activeSelf) {
            SoundManager.Instance.PlayClip(Eu_SoundEff.UI_UnLoad);
        }
        // Unequipping stores Eu_SkillName.None as an int under this slot's key.
        PlayerData.Instance.PlayerDataSetValue(data, (int)Eu_SkillName.None);
        Icon.gameObject.SetActive(false);
        BackGround.gameObject.SetActive(false);
    }

    public void TurnHightLight() {
        if (Lock.activeSelf) {
            return;
        }
        SoundManager.Instance.PlayClip(Eu_SoundEff.UI_GridHightLight);
        // Enlarges the slot by 1.2 on X and Y; TurnNormal restores a scale of 1.
        transform.localScale = new Vector3(1.2f,1.2f,1);
    }

    public void TurnNormal() {
        transform.localScale = Vector3.one;
    }

    public void EquipSkill(Eu_SkillName name) {
        // A slot with no data key, or one showing the lock, ignores this call.
        if (data == Eu_PlayerData.None) {
            return;
        }
        if (Lock.activeSelf) {
            return;
        }
        SoundManager.Instance.PlayClip(Eu_SoundEff.UI_UnLoad);
        PlayerData.Instance.PlayerDataSetValue(data, (int)name);
        ChangeImage(name);
    }

    public void LoadSkill(int id) {
        NewIcon.gameObject.SetActive(false);
        Lock.gameObject.SetActive(false);
        // For example, id 2 gives the string EquipSkill2, which is parsed into the matching
        // Eu_PlayerData key.
        var str = string.Format("EquipSkill{0}",id);
        data = ConfigManager.Instance.StringToEnum<Eu_PlayerData>(str);
        // The stored int is read back as a skill name, and None means an empty slot.
        var name = (Eu_SkillName)PlayerData.Instance.GetPlayerData(data);
        if (name != Eu_SkillName.None) {
            ChangeImage(name);
        }
        else {
            Icon.gameObject.SetActive(false);
            BackGround.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    void ChangeImage(Eu_SkillName name) {
        NewIcon.gameObject.SetActive(false);
        Lock.gameObject.SetActive(false);
        Icon.gameObject.SetActive(true);
        BackGround.gameObject.SetActive(true);
        // Icon and background sprites come from the pool by skill name and use their native size;
        // the icon is also re-centred.
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(name);
        Icon.SetNativeSize();
        Icon.rectTransform.anchoredPosition = Vector3.zero;
        BackGround.sprite = GameObjectPool.Instance.GetSkillBackGroundIcon(name);
        BackGround.SetNativeSize();
    }
    #endregion
}
