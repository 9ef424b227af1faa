/*
 * Fires a homing projectile. On init it clears its trail and starts a two-phase coroutine. For 1.4
 * seconds it drifts toward a random nearby point. It then aims once at a random enemy, within plus
 * or minus 75 degrees, and flies straight along its local right axis. It speeds up to MaxSpeed
 * until EnemyManager reports a hit within TriggerDistance, and then returns to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TracerBullet : Bullet_Base
{
    public float FloatSpeed;
    public float PlusSpeed;
    public float MaxSpeed;
    TrailRenderer tr;
    float Z;
    void Awake()
    {
        tr = transform.GetComponent<TrailRenderer>();
    }
    internal override void InitCallBack()
    {
        // Clearing the trail stops it streaking from the object's previous pooled position.
        tr.Clear();
        StartCoroutine(Life());
    }

    IEnumerator Life()
    {
        float life_time = 0;
        float drift_range = 4f;
        Vector3 v3 = Vector3.zero;
        // The drift target lies in a square up to 4 units off in both x and y.
        v3.x = Random.Range(-drift_range, drift_range) + transform.position.x;
        v3.y = Random.Range(-drift_range, drift_range) + transform.position.y;
        while (true)
        {
            life_time += Time.deltaTime;
            if (life_time >= 1.4f)
                break;
            // Each frame closes a fraction of the remaining gap, so the drift eases out:
            // FloatSpeed 2 at 60 fps closes one thirtieth per frame.
            transform.position = Vector3.Lerp(transform.position, v3, FloatSpeed * Time.deltaTime);
            yield return null;
        }
        // The homing phase starts from rest and speeds up in MoveForward.
        MoveSpeed = 0;
        Enemy en = EnemyManager.GetRandomEnemy();
        if (en != null)
        {
            LookAt2D(en.transform.position);
        }
        else
        {
            // With no enemy it flies straight to the right.
            transform.eulerAngles = Vector3.zero;
        }
        // The heading is fixed after aiming, so the bullet does not follow the enemy as it moves.
        while (true)
        {
            if (EnemyManager.CricleDamage(transform.position,TriggerDistance,Eu_SkillName.Tracer,false))
            {
                ReturnToPool();
                yield break;
            }
            MoveForward();
            yield return null;
        }
    }

    void MoveForward()
    {
        if (MoveSpeed < MaxSpeed)
        {
            MoveSpeed += PlusSpeed * Time.deltaTime;
            if (MoveSpeed > MaxSpeed)
            {
                MoveSpeed = MaxSpeed;
            }
        }
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
    }

    void LookAt2D(Vector3 target)
    {
        Vector3 v3 = target - transform.position;
        v3.Normalize();
        // Vector3.Angle is unsigned from 0 to 180, and the sign comes from y. A target up and to
        // the left at (-1, 1) gives 135, which is clamped to 75.
        Z = Vector3.Angle(v3, Vector3.right);
        Z *= (v3.y > 0) ? 1 : -1;
        Z = Mathf.Clamp(Z, -75, 75);
        transform.eulerAngles = new Vector3(0, 0, Z);
    }
}
