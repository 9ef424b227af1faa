/*
 * Controls the main HUD. It registers with ViewManager during init, sets the static Instance, and
 * forwards skill, bar and mask calls to the MainView only while one is attached, otherwise doing
 * nothing or returning 0 or the origin.
 */
using UnityEngine;

public class MainViewCtrl : BaseCtrl
{
    public static MainViewCtrl Instance;

    MainView main_view
    {
        get
        {
            if (this.view != null)
            {
                return (MainView)this.view;
            }
            return null ;
        }
    }
    internal override void init()
    {
        ViewManager.RegisterCtrl(Eu_ViewName.MainView, this);
        Instance = this;
        this.view_name = "MainView";
    }

    public void GetSkill(Eu_SkillName name)
    {
        // Arrow and WallHP are logged as errors and rejected, so neither can ever be added to a
        // skill bar.
        if(name == Eu_SkillName.Arrow || name == Eu_SkillName.WallHP)
        {
            Debug.LogError("拾取到了普通攻击和占位值");
            return;
        }
        if(main_view != null)
        {
            main_view.GetSkill(name);
        }
    }

    public void SetStateProcess(float process)
    {
        if(main_view != null)
        {
            main_view.SetStateProcess(process);
        }
    }

    public void ShowEnergyBar(float process)
    {
        if (main_view != null)
        {
            main_view.ShowEnergyBar(process);
        }
    }

    public void SetWallHPBar(float process)
    {
        if(main_view != null)
        {
            main_view.SetWallHPBar(process);
        }
    }

    public int GetSkillOwnNumber()
    {
        if(main_view != null)
        {
            return main_view.GetSkillOwnNumber();
        }
        // With no view attached, the player is reported as owning no skills.
        return 0;
    }

    public void DisableSkillBar(int code)
    {
        if (main_view != null)
        {
            main_view.DisableSkillBar(code);
        }
    }

    public Vector3 GetSkillUIPos(int id)
    {
        if (main_view != null)
        {
            return main_view.GetSkillUIPos(id);
        }
        return Vector3.zero;
    }
}
