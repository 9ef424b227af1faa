/*
 * Drives a wall that first slides in fast from x = -11 to a point one beat-back range behind where
 * it was placed. It then advances at MoveSpeed, knocking enemies back every Interval seconds, and
 * deactivates itself once it is one range ahead. Init reads the placed position before moving the
 * object to -11, so the object must be positioned before Init is called.
 */
using UnityEngine;

public class ArcaneWall : MonoBehaviour
{
    public float MoveSpeed;

    public float Interval;
    float interval_count;

    float ArriveTime=0.2f;
    float target_x;
    float range;
    float begin_x;
    float arriveSpeed;

    public GameObject Trail;
    private float trailLife;

    public void Init() {
        SoundManager.Instance.PlayClip(Eu_SoundEff.ShootArcaneWall);

        interval_count = 0;
        range = EnemyManager.ArcaneWallBeatBackRange;
        begin_x = transform.position.x - range;
        target_x = transform.position.x + range;
        transform.position = new Vector3(-11, 0, 0);
        gameObject.SetActive(true);
        Trail.gameObject.SetActive(true);
        trailLife = 0;
        // This speed covers the entry from -11 to begin_x in ArriveTime. For example, begin_x = -3
        // gives 8 / 0.2 = 40 units per second.
        arriveSpeed= (begin_x+11) / ArriveTime;
    }

    void Update()
    {
        if (transform.position.x < begin_x)
        {
            transform.Translate(arriveSpeed*Time.deltaTime*Vector3.right);

            // Clamps the last frame's overshoot so the sweep starts exactly at begin_x.
            if (transform.position.x >= begin_x) {
                transform.position = new Vector3(begin_x, 0, 0);
            }
        }
        else
        {
            trailLife += Time.deltaTime;
            if (trailLife >= 0.2f) {
                Trail.gameObject.SetActive(false);
            }

            if (transform.position.x < target_x)
            {
                interval_count += Time.deltaTime;
                if (interval_count >= Interval)
                {
                    interval_count = 0;
                    EnemyManager.BeatBackEnemy(transform.position,2f);
                }

                transform.Translate(MoveSpeed * Time.deltaTime*Vector3.right);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

    }
}
