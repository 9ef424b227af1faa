/*
 * Base for UI screens. On Start the screen attaches itself to the UI canvas, stretches to fill it,
 * keeps TopBar drawn on top, then runs the start and open hooks. Close plays the Close animation
 * and schedules the optional callback and the destruction of the GameObject. Open shows a
 * deactivated view again and cancels any pending destruction.
 */
using UnityEngine;

public abstract class BaseView : MonoBehaviour {

    Transform showPart;

    public Transform ShowPart {
        get {
            if (showPart == null) {
                // The lookup runs once and the result is cached; Visable does nothing when there
                // is no child named ShowPart.
                showPart = transform.Find("ShowPart");
            }
            return showPart;
        }
    }

    internal Animator ani;

    internal Animator Ani {
        get
        {
            if (ani == null) {
                ani = GetComponent<Animator>();
            }
            return ani;
        }
    }
    #region 回调
    void Start() {
        var launch = GameLoader.Instance.UICanvas.transform;
        if (launch != null) {
            transform.SetParent(launch, false);
            transform.localScale = Vector3.one;
            var rect = GetComponent<RectTransform>();
            // Anchors at 0 and 1 with a zero size delta make the rect fill its parent canvas.
            rect.anchorMax = Vector2.one;
            rect.anchorMin = Vector2.zero;
            rect.anchoredPosition3D = Vector3.zero;
            rect.sizeDelta = Vector2.zero;
        }
        else {
            Debug.LogError(transform.name + ": 找不到UIRoot");
        }
        TopBar.Instance.transform.SetAsLastSibling();
        StartCallBack();
        OpenCallBack();
    }

    #endregion
    #region 开关
    public void Open() {
        // Only an inactive view is reactivated, and only then is a pending SelfDestroy cancelled
        // and OpenCallBack run again.
        if (!gameObject.activeSelf) {
            CancelInvoke("SelfDestroy");
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            TopBar.Instance.transform.SetAsLastSibling();
            OpenCallBack();
        }
    }

    System.Action CloseAction;
    
    public void Close(System.Action Act, float invokeTime, float selfDestroyTime) {
        CloseAction = Act;
        CloseCallBack();
        Ani.SetBool("Close", true);
        // The two delays are independent: with ViewManager's default of 0.6, the object is
        // destroyed after 0.6 seconds whatever invokeTime is.
        Invoke("SelfDestroy", selfDestroyTime);
        Invoke("CallBack", invokeTime);
    }

    public void Visable(bool is_show) {
        if (ShowPart != null) {
            ShowPart.gameObject.SetActive(is_show);
        }
    }
    #endregion
    #region 方法
    void CallBack() {
        if (CloseAction != null) {
            CloseAction();
        }
        CloseAction = null;
    }

    void SelfDestroy() {
        Destroy(gameObject);
    }

    #endregion
    #region 回调
    internal virtual void CloseCallBack() {
    }

    internal virtual void StartCallBack() {
    }

    internal virtual void OpenCallBack() {
    }
    #endregion
}
