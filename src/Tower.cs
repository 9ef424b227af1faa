/*
 * Drives the player's turret. Mouse-down input runs the current shoot_action, Update counts down
 * the shared interval_count and runs an optional update_action, and LookAt2D turns the turret
 * toward a point within ±75 degrees. UseSkill swaps these delegates and ShootInterval to a skill
 * mode, with Energy loaded from param2_list tracking that mode's budget on the energy bar; each
 * End method restores normal shooting. ReadParam2 must run before any skill or StateEnd, because
 * they index param2_list. UsingSkill blocks a second exclusive skill and notifies
 * UsingSkillChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Tower : MonoBehaviour
{
    /// <summary>
    /// Degrees per second that LookAt2D may turn; zero makes it snap straight to the target angle.
    /// </summary>
    public float Ro_Speed;
    bool using_skill;
    /// <summary>
    /// Values indexed by position: 0 is the normal shoot interval, 1 fire energy, 2 laser energy
    /// drained by frame time, 3 fast-shoot shots, 4 tracer bullet count, and 5 shuriken throws.
    /// </summary>
    List<float> param2_list;
    float ShootInterval;
    /// <summary>
    /// Seconds left before the next shot. It is decremented in Update and reset to ShootInterval or
    /// LaserInterval whenever something fires.
    /// </summary>
    float interval_count;
    GameObject Laser;
    public float LaserInterval;
    Transform bullet_pos;
    Action<Vector3> shoot_action;
    Action update_action;
    /// <summary>
    /// Gates OnMouseDrag; it is set through ChangeShootState and restored by OnAppiontSkillEnd or
    /// ReadParam2.
    /// </summary>
    bool can_shoot;
    public Action<bool> UsingSkillChange;

    float Energy;
    float MaxEnergy;

    public static Tower Instance;

    /// <summary>
    /// The last angle applied about the z axis, in degrees, kept so LookAt2D can rotate gradually
    /// from it.
    /// </summary>
    float Z;

    bool UsingSkill
    {
        get
        {
            return using_skill;
        }

        set
        {
            using_skill = value;
            // Listeners run on every assignment, even when the value is unchanged.
            if (UsingSkillChange!=null)
            {
                UsingSkillChange(using_skill);
            }
        }
    }

    void Awake()
    {
        // The laser child starts hidden and is shown only while the laser mode fires.
        this.Laser = this.transform.Find("laser").gameObject;
        this.Laser.SetActive(false);
        Instance = this;
    }

    void Start()
    {
        this.can_shoot = true;
        this.ShootInterval = 0.5f;
        this.UsingSkill = false;
        this.shoot_action = this.ACT_NormalShoot;
        this.bullet_pos = this.transform.Find("BulletPos");
        // Each mouse-down callback passes its point to OnMouseDrag, which fires through whatever
        // shoot_action is current.
        InputManager.Instance.MouseDownlAction += OnMouseDrag;
    }

    void OnMouseDrag(Vector3 target)
    {
        if (this.shoot_action != null && can_shoot)
        {
            shoot_action(target);
        }
    }
    
    public void ResetRota()
    {
        this.transform.eulerAngles = new Vector3();
    }

    void Update()
    {
        if (this.interval_count > 0)
        {
            this.interval_count -= Time.deltaTime;
        }
        // Only FastShoot sets update_action, so in that mode shots come from here without any
        // mouse input.
        if (this.update_action != null)
        {
            this.update_action();
        }
    }

    public void StateEnd()
    {
        // Cancels every mode at once: it stops invokes, the tracer coroutine and sound, drops the
        // mouse-up handler and per-frame action, and returns to normal shooting at the configured
        // interval.
        this.CancelInvoke();
        this.StopAllCoroutines();
        SoundManager.Instance.StopPlay();
        InputManager.Instance.MouseUpAction = null;
        this.Ro_Speed = 0;
        this.Laser.SetActive(false);
        this.ShootInterval = param2_list[0];
        this.shoot_action = this.ACT_NormalShoot;
        this.UsingSkill = false;
        this.update_action = null;
    }

    //读取默认的技能搜参数
    public void ReadParam2()
    {
        this.can_shoot = true;
        this.UsingSkill = false;
        this.param2_list = ConfigManager.Instance.GetSkillInfo(false);
        this.ShootInterval = param2_list[0];
    }

    /// <summary>
    /// Returns whether the skill started. Tracer and the range-shown skills start even while
    /// another skill runs. Fire, Laser, FastShoot, ShuRiKen and BladeStome need UsingSkill to be
    /// false, and they set it. Anything else returns false.
    /// </summary>
    public bool UseSkill(Eu_SkillName name)
    {
        switch (name)
        {
            case Eu_SkillName.Tracer:
                {
                    this.TracerShootBegin();
                    return true;
                }
            case Eu_SkillName.RockSpine:
            case Eu_SkillName.ForceSweep:
            case Eu_SkillName.SlowDown:
            case Eu_SkillName.ArcaneWall:
                {
                    SkillRange.Instance.ShowRange(name);
                    return true;
                }
            default:
                {
                    if (this.UsingSkill == false)
                    {
                        switch (name)
                        {
                            case Eu_SkillName.Fire:
                                {
                                    this.FireBegin();
                                    this.UsingSkill = true;
                                    return true;
                                }
                            case Eu_SkillName.Laser:
                                {
                                    this.LaserBegin();
                                    UsingSkill = true;
                                    return true;
                                }
                            case Eu_SkillName.FastShoot:
                                {
                                    this.FastShootBegin();
                                    UsingSkill = true;
                                    return true;
                                }
                            case Eu_SkillName.ShuRiKen:
                                {
                                    this.ShuRiKenShootBegin();
                                    UsingSkill = true;
                                    return true;
                                }
                            case Eu_SkillName.BladeStome:
                                {
                                    SkillRange.Instance.ShowRange(name);
                                    UsingSkill = true;
                                    return true;
                                }
                        }
                    }
                    return false;
                }
        }
    }

    #region  火枪

    void FireBegin()
    {
        MainViewCtrl.Instance.ShowEnergyBar(1);
        this.MaxEnergy = this.Energy = param2_list[1];
        shoot_action = ACT_FireShoot;
        interval_count = 0;
        // Starting with mouseUp true makes the first shot of each press play the fire sound once.
        mouseUp = true;
        InputManager.Instance.MouseUpAction = ((Vector3 v) =>
        {
            SoundManager.Instance.StopPlay();
            this.mouseUp = true;
            Ro_Speed = 0;
        });
        // Fire allows at most one bullet per 0.08 s of held input.
        ShootInterval = 0.08f;
    }

    bool mouseUp;
    private void ACT_FireShoot(Vector3 target)
    {
        // Energy is checked before spawning, and each spawned bullet costs one; for example, 3
        // energy gives three bullets, and the fourth call ends the mode.
        if (Energy <= 0)
        {
            FireEnd();
            return;
        }
        else
        {
            if (mouseUp == true)
            {
                this.mouseUp = false;
                SoundManager.Instance. PlayClip(Eu_SoundEff.ShootFire);
            }

            MainViewCtrl.Instance.ShowEnergyBar(Energy / MaxEnergy);
        }


        this.LookAt2D(target);
        // Speed is set after aiming: once a mouse-up zeroes Ro_Speed, the next press snaps its
        // first aim, then turns at 80 degrees per second.
        Ro_Speed = 80f;

        if (SpawnBulletUnderShootInterval("fire_bullet"))
        {
            Energy--;
        }
    }

    void FireEnd()
    {
        MainViewCtrl.Instance.ShowEnergyBar(0);
        SoundManager.Instance.StopPlay();
        this.Ro_Speed = 0;
        InputManager.Instance.MouseUpAction = null;
        this.ShootInterval = param2_list[0];
        this.shoot_action = ACT_NormalShoot;
        this.UsingSkill = false;
    }

    #endregion

    #region 激光

    public void LaserBegin()
    {
        MainViewCtrl.Instance.ShowEnergyBar(1);
        // Laser energy is drained by Time.deltaTime on each call rather than per shot.
        MaxEnergy = Energy = param2_list[2];
        shoot_action = ACT_LaserShoot;
        interval_count = 0;
        mouseUp = true;
        // Releasing the mouse hides the beam and stops the sound but keeps the laser mode active.
        InputManager.Instance.MouseUpAction = ((Vector3 v) =>
        {
            SoundManager.Instance.StopPlay();
            this.mouseUp = true;
            Ro_Speed = 0;
            Laser.SetActive(false);
        });
    }

    void ACT_LaserShoot(Vector3 target)
    {
        if (mouseUp == true)
        {
            this.mouseUp = false;
            SoundManager.Instance.PlayClip(Eu_SoundEff.ShootLaser);
        }
        Energy -= Time.deltaTime;


        if (Energy <= 0)
        {
            LaserEnd();

            return;
        }
        else
        {
            MainViewCtrl.Instance.ShowEnergyBar(Energy / MaxEnergy);
        }


        Laser.SetActive(true);
        LookAt2D(target);

        Ro_Speed = 15;

        // The beam shows on every call, but line damage from the turret to the laser object
        // applies at most once per LaserInterval seconds.
        if (interval_count <= 0)
        {
            interval_count = LaserInterval;

            EnemyManager.LineDamage(transform.position, Laser.transform.position);
        }

    }

    void LaserEnd()
    {
        MainViewCtrl.Instance.ShowEnergyBar(0);
        SoundManager.Instance.StopPlay();
        Ro_Speed = 0;
        InputManager.Instance.MouseUpAction = null;
        this.Laser.SetActive(false);
        this.shoot_action = ACT_NormalShoot;
        this.UsingSkill = false;
    }

    #endregion

    #region 疾射

    public void FastShootBegin()
    {
        MainViewCtrl.Instance.ShowEnergyBar(1);
        ShootInterval = 0.2f;
        interval_count = 0;
        // Nulling shoot_action turns off mouse shooting; Update fires through update_action
        // instead.
        shoot_action = null;
        update_action = FastShootUpdate;
        MaxEnergy = Energy = param2_list[3];
        // count tallies the shots fired in this mode and is reset only here.
        count = 0;
    }



    void FastShootUpdate()
    {
        if (interval_count > 0)
        {
            return;
        }
        // Each tick fires up to two shots at the first two entries of the enemy list; for example,
        // 5 energy gives 2, 2 and 1 shots over three ticks 0.2 s apart.
        interval_count = ShootInterval;

        var enemy_list = EnemyManager.GetCricleEnemy(this.transform.position, float.MaxValue, false);
        Enemy target = enemy_list[0];

        if (target != null)
        {
            LookAt2D(target.transform.position);
        }
        SpawnBullet("fast_bullet");
        SoundManager.Instance.PlayClip(Eu_SoundEff.ShootArrow);
        Energy--;
        count++;
        if (Energy <= 0)
        {
            FastShootEnd();
            // The bar is hidden here because FastShootEnd does not touch it.
            MainViewCtrl.Instance.ShowEnergyBar(0);

            return;
        }

        target = enemy_list[1];

        if (target != null)
        {
            LookAt2D(target.transform.position);
        }
        SpawnBullet("fast_bullet");
        Energy--;
        count++;
        if (Energy <= 0)
        {
            FastShootEnd();
            MainViewCtrl.Instance.ShowEnergyBar(0);
        }
        else
        {
            MainViewCtrl.Instance.ShowEnergyBar(Energy / MaxEnergy);
        }

    }
    public int count;
    void FastShootEnd()
    {
        this.update_action = null;
        this.shoot_action = ACT_NormalShoot;
        ShootInterval = param2_list[0];
        UsingSkill = false;
    }

    #endregion

    #region 追踪

    public void TracerShootBegin()
    {
        // Tracer leaves UsingSkill and shoot_action alone, so normal shooting continues while the
        // coroutine runs; StateEnd stops it.
        StartCoroutine(SpawnTracerBullet());
    }

    IEnumerator SpawnTracerBullet()
    {
        for (int i = 0; i < param2_list[4] ; i++)
        {
            // Sound plays only for the first 15 bullets; at 0.04 s spacing, 30 bullets take about
            // 1.2 s.
            if (i < 15)
            {
                SoundManager.Instance.PlayClip(Eu_SoundEff.ShootTracker);
            }
            SpawnBullet("tracer_bullet");
            yield return new WaitForSeconds(0.04f);
        }

    }
    #endregion

    #region 树立剑

    public void ShuRiKenShootBegin()
    {
        MainViewCtrl.Instance.ShowEnergyBar(1);
        MaxEnergy = Energy = param2_list[5];
        interval_count = 0;
        ShootInterval = 0.4f;
        shoot_action = ACT_ShuRiKenShoot;
        // Releasing the mouse clears the cooldown, so a fresh press throws at once instead of
        // waiting out 0.4 s.
        InputManager.Instance.MouseUpAction = ((Vector3 v) =>  { interval_count = 0; });
    }

    void ACT_ShuRiKenShoot(Vector3 target)
    {
        this.LookAt2D(target);

        if(SpawnBulletUnderShootInterval("shu_ri_ken_bullet"))
        {
            SoundManager.Instance.PlayClip(Eu_SoundEff.ShootSuRiKen);
            Energy--;

            if (Energy <= 0)
            {
                ShuRiKenEnd();
                MainViewCtrl.Instance.ShowEnergyBar(0);
            }
            else
            {
                MainViewCtrl.Instance.ShowEnergyBar(Energy / MaxEnergy);
            }
        }

    }

    public void ShuRiKenEnd()
    {
        InputManager.Instance.MouseUpAction = null;
        this.ShootInterval = param2_list[0];
        this.shoot_action = ACT_NormalShoot;
        this.UsingSkill = false;
    }

    #endregion

    public void OnAppiontSkillEnd()
    {
        can_shoot = true;
    }

    /// <summary>
    /// Re-adds OnMouseDrag to mouse-down input, re-enables shooting, and frees the skill slot that
    /// BladeStome claimed in UseSkill.
    /// </summary>
    public void OnBladeStomEnd()
    {
        InputManager.Instance.MouseDownlAction += OnMouseDrag;
        OnAppiontSkillEnd();
        this.UsingSkill = false;
        
    }
    public void ChangeShootState(bool is_shoot)
    {
        can_shoot = is_shoot;
    }
    private void ACT_NormalShoot(Vector3 target)
    {
        LookAt2D(target);
        // The sound plays only when the cooldown actually let a bullet spawn.
        if (SpawnBulletUnderShootInterval("normal_bullet"))
        {
            SoundManager.Instance.PlayClip(Eu_SoundEff.ShootArrow);
        }
    }

    void SpawnBullet(string bullet_name)
    {
        GameObject bullet = GameObjectPool.Instance.GetObject(bullet_name);

        Vector3 pos = this.bullet_pos.position;
        // The bullet's z is fixed at -2, and it takes the rotation of the child spawn point, which
        // follows the turret's aim.
        pos.z = -2;
        bullet.transform.position = pos;
        bullet.transform.rotation = bullet_pos.rotation;
        bullet.GetComponent<Bullet_Base>().Init();
    }

    /// <summary>
    /// Shared cooldown gate: it returns false while interval_count is positive, otherwise restarts
    /// the cooldown and spawns; an interval of 0.5 allows one bullet per half second however often
    /// it is called.
    /// </summary>
    bool SpawnBulletUnderShootInterval(string bullet_name)
    {
        if (interval_count > 0)
        {
            return false;
        }
        interval_count = ShootInterval;
        SpawnBullet(bullet_name);
        return true;
    }


    void LookAt2D(Vector3 target)
    {
        float old_z = this.Z;
        Vector3 target_vector = target - this.transform.position;
        target_vector.Normalize();
        // Vector3.Angle is unsigned, so the sign comes from y before clamping; for example, a
        // target straight up gives 90, clamped to 75, and one down-left gives -135, clamped to
        // -75.
        this.Z = Vector3.Angle(target_vector, Vector3.right);
        this.Z *= (target_vector.y > 0 ? 1 : -1);
        this.Z = Mathf.Clamp(Z, -75, 75);

        // At a nonzero speed the angle steps from the previous one by at most Ro_Speed * deltaTime
        // without overshooting; for example, from 0 toward 30 at 80 and a 0.02 s frame, it reaches
        // 1.6.
        if (Ro_Speed != 0)
        {
            if (Z > old_z)
            {
                old_z += Ro_Speed * Time.deltaTime;
                if (old_z > Z)
                {
                    old_z = Z;
                }

                this.transform.eulerAngles = new Vector3(0, 0, old_z);
            }
            else if (Z < old_z)
            {
                old_z -= Ro_Speed * Time.deltaTime;
                if (old_z < Z)
                {
                    old_z = Z;
                }
                this.transform.eulerAngles = new Vector3(0, 0, old_z);
            }
            // Z keeps the angle actually reached, not the target, so the next call continues from
            // it.
            this.Z = old_z;

        }
        else
        {
            this.transform.eulerAngles = new Vector3(0,0,Z);
        }
        
    }

    /// <summary>
    /// Projects a point to distance 20 along the ray from a pivot at x = -|turret x|, y = 0, then
    /// shifts back into the original frame. For example, with the turret at x = -5 and target (7,
    /// 9): move_x is 12, the length is 15, scale is 4/3, and the result is (11, 12, -1).
    /// </summary>
    public Vector3 MousePointToWorld(Vector3 target)
    {
        float way = Mathf.Abs(this.transform.position.x);
        float move_x = way + target.x;
        float x_2_y_2 = move_x * move_x + target.y * target.y;
        //用相似三角形求的比例
        float scale = 20f / Mathf.Sqrt(x_2_y_2);


        return new Vector3(scale * move_x - way, scale * target.y, -1f);
    }

}
