/*
 * Moves a player bullet right every frame and returns it to the pool as soon as CricleDamage
 * returns true within TriggerDistance.
 */
using UnityEngine;
public class FastBullect : Bullet_Base {

    // Update is called once per frame
    void Update()
    {
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
        if (EnemyManager.CricleDamage(transform.position, TriggerDistance, Eu_SkillName.FastShoot, false))
            ReturnToPool();
    }
}
