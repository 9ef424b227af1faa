/*
 * Holds the wall's health as a singleton. ReadWallHP loads the maximum from config and resets the
 * bar. WallGetDamage subtracts damage, plays a sound and a hit animation, updates the bar with the
 * fraction left and reports failure once health reaches zero.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
    public static Wall Instance;
    //For Animation.
    Animator ani;
    int maxWallHp;
    int wallHp;
    void Awake()
    {
        Instance = this;
        ani = GetComponent<Animator>();
    }

    public void ReadWallHP()
    {
        maxWallHp = wallHp = ConfigManager.Instance.GetWallHP();
        MainViewCtrl.Instance.SetWallHPBar(wallHp*1f/maxWallHp);
    }

    public void WallGetDamage(int damage)
    {
        // Hits after health reaches zero are ignored, so StateFail runs only once.
        if (wallHp <= 0)
            return;
        SoundManager.Instance.PlayClip(Eu_SoundEff.Wall);
        wallHp -= damage;
        GetHit(damage);
        // Health can go below zero, so 95 damage on 90 out of 100 gives a fraction of -0.05.
        MainViewCtrl.Instance.SetWallHPBar(wallHp * 1f / maxWallHp);
        if (wallHp<=0)
        {
            //GameOver
            GameLoader.Instance.StateFail();
        }
    }

    public float GetWallHPPercent()
    {
        return wallHp * 1f / maxWallHp;
    }

    public void GetHit(int damage)
    {
        // Damage of 4 or more plays the big hit animation.
        if(damage>3)
        {
            ani.SetTrigger("HitBig");
        }
        else
        {
            ani.SetTrigger("Hit");
        }
    }
}
