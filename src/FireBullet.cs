/*
 * Moves a fire bullet right and deals area damage every Interval seconds rather than every frame.
 */
using UnityEngine;

public class FireBullet : Bullet_Base
{

    public float Interval;

    float interval_count;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
        // interval_count starts at 0, so the first frame deals damage at once; an Interval of 0 or
        // less deals damage every frame.
        if (interval_count <= 0.0f)
        {
            EnemyManager.CricleDamage(transform.position, TriggerDistance, Eu_SkillName.Fire, false);
            interval_count = Interval;
        }
        else
            interval_count -= Time.deltaTime;
    }
}
