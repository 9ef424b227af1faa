/*
 * Shows a dropped skill pickup on the UI canvas at a world position. When the pointer passes over
 * it, it plays a sound, gives the skill to the player, returns the object to the pool and removes
 * it from the loader's drop list. OnStateEnd only returns it to the pool and grants nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillItem : MonoBehaviour, IPointerEnterHandler {
    private Eu_SkillName skill_name;
    public Image Icon;
    public Image BackGround;

    public void SetSkillId(int id, Vector3 pos) {
        transform.SetParent(GameLoader.Instance.UICanvas.transform);
        transform.localScale = Vector3.one;
        Vector3 v3 = GameLoader.Instance.WorldToUI(pos);
        transform.position = v3;
        // Only the right edge is clamped: a pickup whose local x is 700 moves to x 620 and keeps
        // its y. Overshoot on the left or vertically is left as it is.
        if (transform.localPosition.x > 620)
        {
            v3 = transform.localPosition;
            v3.x = 620;
            transform.localPosition = v3;
        }
        // Both sprites are looked up from this cast id, so the background and icon always match
        // the skill stored here.
        skill_name = (Eu_SkillName)id;
        BackGround.sprite = GameObjectPool.Instance.GetSkillBackGroundIcon(skill_name);
        BackGround.SetNativeSize();
        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(skill_name);
        Icon.SetNativeSize();
        Icon.rectTransform.anchoredPosition = Vector3.zero;
    }

    public void OnPointerEnter(PointerEventData eventData) {
        SoundManager.Instance.PlayClip(Eu_SoundEff.UI_UnLoad);
        MainViewCtrl.Instance.GetSkill(skill_name);
        GameObjectPool.Instance.ReturnObject(gameObject);
        GameLoader.Instance.RemoveDropItem(this);
    }

    public void OnStateEnd() {
        GameObjectPool.Instance.ReturnObject(gameObject);
    }
}
