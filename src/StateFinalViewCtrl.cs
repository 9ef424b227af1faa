/*
 * Controller for the end-of-game view; it registers itself and passes the win or loss result to
 * its view, doing nothing when no view exists.
 */
using UnityEngine;

public class StateFinalViewCtrl : BaseCtrl {
    public static StateFinalViewCtrl Instance;

    #region 回调
    internal override void init() {
        ViewManager.RegisterCtrl(Eu_ViewName.StateFinalView, this);
        Instance = this;
        view_name = "StateFinalView";
    }
    #endregion

    #region 游戏结算
    public void StateCase(bool is_win) {
        if (view != null) {
            ((StateFinalView)view).StateCase(is_win);
        }
    }
    #endregion
}
