/*
 * Base for pooled projectiles. Init reparents the object under the loader's layer and schedules
 * its return to the pool after LiftTime seconds, and subclasses hook in through the two callbacks.
 */
using UnityEngine;

public class Bullet_Base : MonoBehaviour
{
    public float MoveSpeed;
    public float LiftTime;
    public float TriggerDistance;

    public void Init() {
        transform.parent =GameLoader.Instance.Layer;
        Invoke("ReturnToPool", LiftTime);
        InitCallBack();
    }
    internal void ReturnToPool() {
        CancelInvoke("ReturnToPool");
        GameObjectPool.Instance.ReturnObject(gameObject);
        ReturnToPoolCallBack();
    }
    internal virtual void ReturnToPoolCallBack() {
    }

    internal virtual void InitCallBack() { }
}
