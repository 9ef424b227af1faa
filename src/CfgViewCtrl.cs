/*
 * Registers itself with ViewManager as the config view's controller during init, sets the static
 * Instance, and exposes the attached view as a CfgView, or null when no view is attached.
 */
using UnityEngine;

public class CfgViewCtrl : BaseCtrl
{
    public static CfgViewCtrl Instance;

    CfgView cfg_view
    {
        get
        {
            if (this.view != null)
            {
                return (CfgView)this.view;
            }
            return null;
        }
    }
    internal override void init()
    {
        ViewManager.RegisterCtrl(Eu_ViewName.CfgView, this);
        Instance = this;
        this.view_name = "CfgView";
    }
}
