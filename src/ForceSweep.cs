/*
 * Moves a sweeping projectile right and hurts each enemy inside its radius at most once per use.
 * InitCallBack sets the radius, scale and trail from EnemyManager.ForceSweepRange and starts a
 * fresh hit list. ReturnToPoolCallBack clears the trail, so a reused object shows no old streak.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForceSweep : Bullet_Base
{

    /// <summary>
    /// Enemies already hurt; this list is recreated in InitCallBack, so each pooled use starts
    /// empty.
    /// </summary>
    List<Enemy> hit_enemys;

    public bool DrawTest;

    public TrailRenderer trail;

    internal override void ReturnToPoolCallBack()
    {
        trail.Clear();
    }

    internal override void InitCallBack()
    {
        TriggerDistance = EnemyManager.ForceSweepRange;

        // Example: range 2 gives scale 1.2, trail width 30 and trail time 0.2.
        float scale = TriggerDistance * 0.6f;
        transform.localScale = new Vector3(scale, scale, 1.0f);
        hit_enemys = new List<Enemy>();

        trail.widthMultiplier = 15.0f * TriggerDistance;
        trail.time = 0.1f * TriggerDistance;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
        var list = EnemyManager.GetCricleEnemy(transform.position, TriggerDistance, true);
        for (int i = 0; i < list.Count; i++)
        {
            var enemy = list[i];
            // The Contains check makes an enemy that stays in range across several frames take
            // damage only once.
            if (!hit_enemys.Contains(enemy))
            {
                hit_enemys.Add(enemy);
                EnemyManager.HurtEnemy(enemy, Eu_SkillName.ForceSweep);
            }
        }
    }

    /// <summary>
    /// In the editor, when DrawTest is on, draws a translucent red sphere of radius
    /// TriggerDistance.
    /// </summary>
    void OnDrawGizmos()
    {
        if (DrawTest)
        {
            Gizmos.color = Color.red;
            Gizmos.color = new Color(1.0f, 0.0f, 0.0f, 0.3f);
            Gizmos.DrawSphere(transform.position, TriggerDistance);
        }
    }
}
