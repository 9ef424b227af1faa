/*
 * Tracks skill counts across the child slots of a bar. Awake sizes item_list to the child count
 * and hands each child that has a SkillBarItem to InitCallBack. The other methods then walk every
 * slot to add, clear, release or total skills.
 */
using UnityEngine;

public class SkillBar : MonoBehaviour
{
    internal SkillBarItem[] item_list;
    void Awake()
    {
        item_list = new SkillBarItem[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            SkillBarItem _sb = transform.GetChild(i).GetComponent<SkillBarItem>();
            if (_sb != null)
            {
                InitCallBack(i, _sb);
            }
        }
    }

    public GameObject GetItem(int id)
    {
        return item_list[id].gameObject;
    }

    /// <summary>
    /// Base Awake never writes into item_list, so storing each slot is left to overrides of this
    /// hook.
    /// </summary>
    internal virtual void InitCallBack(int i, SkillBarItem si)
    {

    }

    public void AddSkill(Eu_SkillName name)
    {
        for (int i = 0; i < item_list.Length; i++)
        {
            SkillBarItem si = item_list[i];
            // Only the first slot holding that skill gains one; a skill held in no slot is
            // ignored.
            if (si.SkillName == name)
            {
                si.ChangeSkillNumber(1);
                return;
            }
        }
    }

    public void ClearAllSkill()
    {
        for (int i = 0; i < item_list.Length; i++)
        {
            SkillBarItem si = item_list[i];
            si.ClearSkill();
        }
    }

    public void RelaseCallBack()
    {
        foreach (SkillBarItem sbi in item_list)
        {
            sbi.RelaseCallBack();
        }
    }

    public int GetSkillOwnNumber()
    {
        int number = 0;
        foreach (SkillBarItem sbi in item_list)
        {
            number += sbi.GetSkillNumber();
        }
        return number;
    }
}
