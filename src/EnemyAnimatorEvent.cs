/*
 * Handles an enemy's attack animation event: ranged enemies spawn a pooled enemy bullet just ahead
 * of them, and melee enemies damage the wall directly by Attack.
 */
using UnityEngine;

public class EnemyAnimatorEvent : MonoBehaviour {

    /// <summary>
    /// 是否是遠程
    /// </summary>
    public bool IsRange;

    public int Attack;

    void Awake()
    {
        // An unset Attack of 0 is raised to 1, so a melee hit still deals damage.
        if (Attack == 0)
            Attack = 1;
    }

    public void Hit()
    {
        if (IsRange)
        {
            Vector3 p = transform.position;
            // The bullet spawns 1.5 units to the left and 0.5 units above the enemy.
            p.x -= 1.5f;
            p.y += 0.5f;
            var enemy = GameObjectPool.Instance.GetObject("enemy_bullet");
            enemy.transform.position = p;
        }
        else
        {
            Wall.Instance.WallGetDamage(Attack);
        }
    }
}
