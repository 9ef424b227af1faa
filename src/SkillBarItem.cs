/*
 * Skill bar button that holds a stock count for one skill: it is hidden at zero and shows the
 * count otherwise. Appoint skills fire on pointer down and Immediate skills on click, and each use
 * spends one charge when Tower accepts it, except Appoint skills in the Study state. Skills in the
 * listed set turn grey and stop responding while Tower reports a skill in use, through a
 * subscription that RelaseCallBack removes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//  技能栏的一项 
public class SkillBarItem : MonoBehaviour, IPointerDownHandler, IPointerClickHandler {
    #region 数据
    public Eu_SkillName SkillName;
    Eu_SkillFireType fire_type;
    public Text Number;
    int number;
    bool interactable;
    public Image Icon;
    Image image;
    bool need_disable_skill;
    Eu_SkillName[] disabled_when_using_skill = new Eu_SkillName[] {
        Eu_SkillName.Fire,
        Eu_SkillName.Laser,
        Eu_SkillName.FastShoot,
        Eu_SkillName.ShuRiKen,
        Eu_SkillName.BladeStome
    };

    private Image I_Image {
        get {
            if (image == null) {
                image = GetComponent<Image>();
            }
            return image;
        }
    }
    #endregion
    #region 方法

    public int GetSkillNumber() {
        return number;
    }

    public void SetSkillName(Eu_SkillName name, Eu_SkillFireType p_type) {
        interactable = true;
        // Names in this list subscribe to Tower's UsingSkillChange; RelaseCallBack must run before
        // the item is discarded so that the handler is removed.
        for (int i = 0; i < disabled_when_using_skill.Length; i++) {
            if (name == disabled_when_using_skill[i]) {
                need_disable_skill = true;
                Tower.Instance.UsingSkillChange += OnUsingSkillChange;
            }
        }
        SkillName = name;
        fire_type = p_type;
        // The count starts at zero, so the item stays hidden until ChangeSkillNumber adds charges.
        number = 0;
        gameObject.SetActive(false);
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(name);
        Icon.SetNativeSize();
        Icon.rectTransform.anchoredPosition = Vector3.zero;
    }

    public void RelaseCallBack() {
        if (need_disable_skill) {
            Tower.Instance.UsingSkillChange -= OnUsingSkillChange;
        }
    }

    void OnUsingSkillChange(bool using_skill) {
        if (using_skill) {
            // A 0.7 grey tint on both images shows that the item is blocked.
            I_Image.color = new Color(0.7f, 0.7f, 0.7f, 1);
            Icon.color = new Color(0.7f, 0.7f, 0.7f, 1);
        }
        else {
            I_Image.color = Color.white;
            Icon.color = Color.white;
        }
        interactable = !using_skill;
    }

    public void ChangeSkillNumber(int num) {
        // num may be negative; for example, a count of 1 changed by -1 reaches 0 and hides the
        // item.
        number += num;
        if (number > 0) {
            gameObject.SetActive(true);
            Number.text = number.ToString();
        }
        else {
            gameObject.SetActive(false);
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (!interactable) {
            return;
        }
        if (number > 0 && fire_type == Eu_SkillFireType.Appoint) {
            if (Tower.Instance.UseSkill(SkillName)) {
                SoundManager.Instance.PlayClip(Eu_SoundEff.UI_Upgrade);
                // In the Study state an Appoint skill is used without spending a charge.
                if ((Eu_GameState)PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState) != Eu_GameState.Study) {
                    ChangeSkillNumber(-1);
                }
            }
        }
    }

    public void ClearSkill() {
        number = 0;
        gameObject.SetActive(false);
    }
    public void OnPointerClick(PointerEventData eventData) {
        if (!interactable) {
            return;
        }
        if (number > 0 && fire_type == Eu_SkillFireType.Immediate) {
            if (Tower.Instance.UseSkill(SkillName)) {
                SoundManager.Instance.PlayClip(Eu_SoundEff.UI_Toggle);
                ChangeSkillNumber(-1);
            }
        }
    }
    #endregion
}
