/*
 * Runs a spinning blade area effect. Each frame it counts down its lifetime, rotates RotaPart, and
 * every Interval seconds deals circle damage within TriggerDistance around itself. While alive it
 * moves toward pointer positions delivered through InputManager's mouse-down action, clamped to a
 * horizontal band. TurnOff unhooks that handler, notifies the Tower and deactivates the object.
 */
using UnityEngine;

public class BladeStome : MonoBehaviour
{

    public float RoSpeed;
    public float TriggerDistance;

    public float MoveSpeed;
    public float Interval;
    float interval_count;

    public float LifeTime;
    float life_time_count;

    public bool DrawTest;

    public Transform RotaPart;
    public void Init() {
        life_time_count = 0;
        interval_count = 0;
        TriggerDistance = EnemyManager.BladeStomeRange;
        float s = TriggerDistance * 0.5f;
        // The visual scale is half the range; for example, a range of 4 gives a scale of 2.
        transform.localScale = new Vector3(s, s, 1);

        // Plain assignment makes this the only handler on the action.
        InputManager.Instance.MouseDownlAction = OnMouseDown;
    }

    public void TurnOff() {
        // The guard stops a second call from unhooking and notifying the Tower again.
        if (gameObject.activeSelf)
        {
            InputManager.Instance.MouseDownlAction -= OnMouseDown;
            Tower.Instance.OnBladeStomEnd();
            gameObject.SetActive(false);

        }
    }

    void Update()
    {
        life_time_count += Time.deltaTime;
        if (life_time_count >= LifeTime) {
            TurnOff();
            return;
        }

        Rota();

        if (interval_count <= 0)
        {
            // The shoot sound plays only when CricleDamage returns false.
            if (!EnemyManager.CricleDamage(transform.position, TriggerDistance,Eu_SkillName.BladeStome,true)) {
                SoundManager.Instance.PlayClip(Eu_SoundEff.ShootBladeStome);
            }
            interval_count = Interval;
        }
        else {
            interval_count -= Time.deltaTime;
        }
    }
    void OnMouseDown(Vector3 v3) {
        float range = EnemyManager.BladeStomeRange-0.2f;

        // Keeps the circle inside x from -7.9 to 11.3. With BladeStomeRange 3.4, the range becomes
        // 3.2 and the centre stays between -4.7 and 8.1.
        float pMaxX = 11.3f - range;
        float pMinX = -7.9f +range;
        if (v3.x > pMaxX)
        {
            v3.x = pMaxX;
        }
        if (v3.x < pMinX)
        {
            v3.x = pMinX;
        }
        v3.z = 0;
        // The 0.2 dead zone stops jitter once the blade is close to the pointer.
        if (Vector3.Distance(transform.position, v3) > 0.2f)
        {
            transform.Translate((v3 - transform.position).normalized * Time.deltaTime * MoveSpeed);
        }
    }


    void Rota() {
        Vector3 rota=RotaPart.eulerAngles;
        rota.z +=Time.deltaTime*(-RoSpeed);
        RotaPart.eulerAngles = rota;
    }

    void LookAt2D(Vector3 target)
    {
        Vector3 targetDirLocal = transform.InverseTransformPoint(target);

        targetDirLocal.Normalize();
        float angle = Mathf.Atan2(targetDirLocal.x, targetDirLocal.y) * Mathf.Rad2Deg;

        angle = 90 - Mathf.Abs( angle);

        transform.Rotate(0, 0, angle);
    }
    void OnDrawGizmos() {
        if (DrawTest)
        {
            Gizmos.color = Color.red;
            Gizmos.color = new Color(1, 0, 0, 0.3f);
            Gizmos.DrawSphere(transform.position, TriggerDistance);
        }
    }

}
