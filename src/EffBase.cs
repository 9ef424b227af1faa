/*
 * Returns its effect object to the pool two seconds after Init is called.
 */
using UnityEngine;

public class EffBase : MonoBehaviour {

    public void Init()
    {
        Invoke("ReturnToPool", 2.0f);
    }

    internal void ReturnToPool()
    {
        GameObjectPool.Instance.ReturnObject(gameObject);
    }
}
