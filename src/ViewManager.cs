/*
 * Static registry that maps view names to their controllers. Each controller's init fills it, and
 * it is used to open, close, hide or switch views by name. Open and Close log a lookup of an
 * unregistered name; the other methods ignore it.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ViewManager {
    #region 数据
    static Dictionary<Eu_ViewName, BaseCtrl> view_list;
    #endregion
    #region 构造函数
    static ViewManager() {
        view_list = new Dictionary<Eu_ViewName, BaseCtrl>();
    }
    #endregion

    #region 方法
    // 检测视图是否开启
    public static bool IsViewOpen(Eu_ViewName view) {
        if (view_list.TryGetValue(view, out BaseCtrl view_ctrl)) {
            return view_ctrl.IsViewOpen();
        }
        return false;
    }

    public static void SwitchView(Eu_ViewName close, Eu_ViewName open, float invokeTime = 0.0f, float selfDestroyTime = 0.6f) {
        // The open step sits in a closure so it can run either at once or as the close callback.
        System.Action act = () => { if (view_list.TryGetValue(open, out BaseCtrl view_ctrl)) { view_ctrl.Open(); } };
        if (view_list.TryGetValue(close, out BaseCtrl close_ctrl)) {
            // With no delay, the old view starts closing and the new one opens right away;
            // otherwise the new one opens after invokeTime. Nothing opens when the view to close
            // is not registered.
            if (invokeTime == 0.0f) {
                close_ctrl.Close(null,0,selfDestroyTime);
                act();
            }
            else {
                close_ctrl.Close(act, invokeTime, selfDestroyTime);
            }
        }
    }

    public static void AllViewVisable(bool is_show) {
        foreach (var item in view_list) {
            item.Value.Visable(is_show);
        }
    }

    // 开启视图
    public static void Open(Eu_ViewName view_name) {
        if (view_list.TryGetValue(view_name, out BaseCtrl view_ctrl)) {
            view_ctrl.Open();
        }
        else {
            Debug.LogError("尝试开启不存在的" + view_name);
        }
    }

    // 关闭视图
    public static void Close(Eu_ViewName view_name, System.Action act = null, float invokeTime = 0.0f, float selfDestroyTime = 0.6f) {
        if (view_list.TryGetValue(view_name, out BaseCtrl view_ctrl)) {
            view_ctrl.Close(act, invokeTime, selfDestroyTime);
        }
        else {
            Debug.Log("尝试关闭不存在的" + view_name);
        }
    }

    public static void CloseAll() {
        foreach (var item in view_list) {
            item.Value.Close(null,0,0.6f);
        }
    }

    public static void RegisterCtrl(Eu_ViewName view_name, BaseCtrl base_ctrl) {
        // Indexer assignment replaces any controller registered earlier under the same name.
        view_list[view_name] = base_ctrl;
    }
    #endregion
}
