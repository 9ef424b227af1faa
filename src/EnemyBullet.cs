/*
 * Moves an enemy bullet left every frame; once it reaches x = -7 it returns to the pool and deals
 * 1 damage to the wall.
 */
using UnityEngine;
public class EnemyBullet : Bullet_Base {

    // Update is called once per frame
    void Update()
    {

        if (transform.position.x <= -7.0f)
        {
            ReturnToPool();
            Wall.Instance.WallGetDamage(1);
        }
        else
            transform.Translate(Vector3.left * Time.deltaTime * MoveSpeed);
    }
}
