/*
 * Spinning projectile that moves along its local right axis each frame and damages each enemy
 * within TriggerDistance at most once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShuRiKenBullet : Bullet_Base {
    #region 方法
    Transform model;
    void Awake() {
        model = transform.Find("model");
    }
    #endregion
    #region 回调
    internal override void InitCallBack() {
        // Resetting the list on each init clears the record of enemies already hit.
        hit_enemys = new List<Enemy>();
    }
    //飞行时
    void Update() {
        Rota();
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
        var enemys = EnemyManager.GetCricleEnemy(transform.position, TriggerDistance, true);
        for (int i = 0; i < enemys.Count; i++) {
            Enemy enemy = enemys[i];
            if (!hit_enemys.Contains(enemy)) {
                hit_enemys.Add(enemy);
                EnemyManager.HurtEnemy(enemy, Eu_SkillName.ShuRiKen);
            }
        }
    }
    #endregion
    #region 数据表
    public float RoSpeed;
    List<Enemy> hit_enemys;
    #endregion

    #region 方法
    void Rota() {
        var temp = model.transform.eulerAngles;
        // This turns the model child, not the bullet, so the flight direction stays fixed; a
        // RoSpeed of 360 gives one turn per second.
        temp.z += Time.deltaTime * -RoSpeed;
        model.transform.eulerAngles = temp;
    }
    #endregion
}
