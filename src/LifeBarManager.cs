/*
 * Pools LifeBar instances. A bar is taken from the recycle list or instantiated from
 * LifeBarPrefab, parented under this object with its scale, position and rotation reset, and later
 * returned by deactivating it into the list. Awake creates the list and sets the static Instance,
 * so GetLifeBar must not run before it. A second region spawns Finger hint objects under this
 * object's parent, placed either at a point or moving between two points.
 */
using System.Collections.Generic;
using UnityEngine;

    /// <summary>
    /// 血条管理者 
    /// </summary>
public class LifeBarManager : MonoBehaviour
{
    /// <summary>
    /// 血条预制体
    /// </summary>
    public LifeBar LifeBarPrefab;

    public static LifeBarManager Instance;

    /// <summary>
    /// Inactive bars waiting for reuse, filled by ReturnToManager and drained from the front by
    /// SpawnLifeBar.
    /// </summary>
    List<LifeBar> recycle_bars;

    private void Awake()
    {
        recycle_bars = new List<LifeBar>();
        Instance = this;
    }
    /// <summary>
    /// 复用血条 
    /// </summary>
    public void ReturnToManager(LifeBar bar)
    {
        if (bar != null)
        {
            bar.gameObject.SetActive(false);
            recycle_bars.Add(bar);
        }
        else
        {
            Debug.LogWarning("尝试回收空物体");
        }
    }

    /// <summary>
    /// 生成血条
    /// </summary>
    private LifeBar SpawnLifeBar()
    {
        LifeBar bar;
        //如果有可被复用的血条 
        if ( recycle_bars.Count > 0)
        {
            bar = recycle_bars[0];
            bar.gameObject.SetActive(true);
            recycle_bars.Remove(bar);
        }
        else
        {
            //实例化血条 
            bar = GameObject.Instantiate<LifeBar>(LifeBarPrefab);
            // Only fresh instances need Manager set, because pooled bars already point back here.
            bar.Manager = this;
        }
        //设置血条的Tranfrom信息
        bar.transform.SetParent(transform);
        RectTransform rect = bar.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        rect.anchoredPosition3D = Vector3.zero;
        rect.eulerAngles = Vector3.zero;

        return bar;
    }

    public LifeBar GetLifeBar()
    {
        return SpawnLifeBar();
    }

    #region 手掌动作
    public Finger FingerPrefab;

    Finger MaskFinger()
    {
        // Fingers are not pooled, so every call creates a new instance.
        Finger finger = GameObject.Instantiate<Finger>(FingerPrefab);
        finger.transform.SetParent(transform.parent);
        RectTransform rect = finger.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        rect.anchoredPosition3D = Vector3.zero;
        rect.eulerAngles = Vector3.zero;

        return finger;
    }
    internal void ShowFinger(Vector3 position)
    {
        Finger finger = MaskFinger();
        finger.transform.position = position;
    }

    internal void ShowFinger(Vector3 v1, Vector3 v2)
    {
        Finger finger = MaskFinger();
        finger.MoveBetweenPoint(v1, v2);
    }
    #endregion
}
