/*
 * Controller for the menu view; it registers itself under MenuView.
 */
using UnityEngine;

public class MenuVIewCtrl : BaseCtrl {
    public static MenuVIewCtrl Instance;
    #region 回调
    internal override void init() {
        ViewManager.RegisterCtrl(Eu_ViewName.MenuView, this);
        Instance = this;
        view_name = "MenuView";
    }
    #endregion
}
