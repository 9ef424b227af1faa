/*
 * Base for UI controllers. Each subclass sets view_name and registers itself in init. Open takes
 * the view from the object pool on first use and reopens the same view after that. Close and
 * Visable pass through to the view when one exists.
 */
using UnityEngine;

public abstract class BaseCtrl {
    #region 数据
    internal BaseView view;
    internal string view_name;
    #endregion
    #region 构造函数
    internal abstract void init();
    public BaseCtrl() {
        // init runs from this base constructor, so a controller registers itself as soon as it is
        // created.
        init();
    }
    #endregion
    #region 开关
    internal virtual void Open() {
        if (view != null) {
            view.Open();
        }
        else {
            var temp = GameObjectPool.Instance.GetObject(view_name);
            if (temp != null) {
                view = temp.GetComponent<BaseView>();
            }
            else {
                Debug.LogError("生成" + view_name + "失败");
            }
        }
    }

    internal virtual void Close(System.Action act, float invokeTime, float selfDestroyTime) {
        if (view != null) {
            view.Close(act, invokeTime, selfDestroyTime);
        }
    }

    internal virtual void Visable(bool is_show) {
        if (view != null) {
            view.Visable(is_show);
        }
    }
    #endregion
    #region 方法
    internal bool IsViewOpen() {
        if (view != null) {
            return true;
        }
        else {
            return false;
        }
    }
    #endregion
}
