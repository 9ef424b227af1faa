/*
 * The main HUD view, holding two skill bars, state, wall HP and energy sliders, and two mask
 * objects over the skill bars. On open it hides the energy bar, refills the skill bars from the
 * player's equipped skills and zeroes the state bar. On close it releases both bars. Each skill
 * goes to the appoint bar or the immediate bar according to its configured fire type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainView : BaseView
{
    public AppointSkillBar AppointSkillBar;
    public ImmediateSkillBar ImmediateSkillBar;

    public Slider StateBar;
    public Slider HPBar;
    public Slider EnergyBar;

    public GameObject[] SkillBarMask;

    /// <summary>
    /// Id 0 maps to the first immediate skill slot, id 1 to the first appoint slot, and any other
    /// id to the origin.
    /// </summary>
    public Vector3 GetSkillUIPos(int id)
    {
        if(id == 0)
        {
            return ImmediateSkillBar.GetItem(0).transform.position;
        }
        else if(id == 1)
        {
            return AppointSkillBar.GetItem(0).transform.position;
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// The code picks which masks are active: 0 covers both bars, 1 only mask 0, 2 only mask 1, and
    /// any other value neither. SkillBarMask needs at least two entries.
    /// </summary>
    public void DisableSkillBar(int code)
    {
        if(code == 0)
        {
            SkillBarMask[0].SetActive(true);
            SkillBarMask[1].SetActive(true);
        }
        else if(code == 1)
        {
            SkillBarMask[0].SetActive(true);
            SkillBarMask[1].SetActive(false);
        }
        else if(code == 2)
        {
            SkillBarMask[0].SetActive(false);
            SkillBarMask[1].SetActive(true);
        }
        else
        {
            SkillBarMask[0].SetActive(false);
            SkillBarMask[1].SetActive(false);
        }


    }

    internal override void OpenCallBack()
    {     
        EnergyBar.gameObject.SetActive(false);
        ReadEquipSkill();
        SetStateProcess(0);
    }

    public void ShowEnergyBar(float process)
    {
        // Exactly zero hides the bar instead of showing it empty; for example, 0.5 shows it half
        // full.
        if(process == 0)
        {
            EnergyBar.gameObject.SetActive(false);
        }
        else
        {
            EnergyBar.gameObject.SetActive(true);
            EnergyBar.value = process;
        }
    }

    public void GetSkill(Eu_SkillName name)
    {
        var fire_type = ConfigManager.Instance.GetSkillFireType(name);
        // Any fire type other than Appoint goes to the immediate bar.
        if(fire_type == Eu_SkillFireType.Appoint)
        {
            this.AppointSkillBar.AddSkill(name);
        }
        else
        {
            this.ImmediateSkillBar.AddSkill(name);
        }
    }

    public void SetStateProcess(float process)
    {
        StateBar.value = process;
    }
    
    public void ClearAllSkill()
    {
        this.ImmediateSkillBar.ClearAllSkill();
        this.AppointSkillBar.ClearAllSkill();
    }

    public int GetSkillOwnNumber()
    {
        return this.ImmediateSkillBar.GetSkillOwnNumber() + this.AppointSkillBar.GetSkillOwnNumber();
    }

    internal override void CloseCallBack()
    {
        this.AppointSkillBar.RelaseCallBack();
        this.ImmediateSkillBar.RelaseCallBack();
        
    }

    public void SetWallHPBar(float process)
    {
        HPBar.value = process;
    }

    public void ReadEquipSkill()
    {
        // Clearing first keeps a reopened view from holding both the old and the new skills.
        this.ClearAllSkill();
        List<Eu_SkillName> skill = PlayerData.Instance.GetEquipSkills();
        if (skill.Count > 0)
        {
            for (int i = 0; i < skill.Count; i++)
            {
                GetSkill(skill[i]);
            }
        }
    }
}
