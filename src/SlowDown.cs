/*
 * Runs a timed slow field. Init plays its sound, restarts the object, reads range and strength
 * from EnemyManager and scales the visuals. Each frame it then slows enemies around its position.
 * After LifeTime seconds it restores normal speed for all enemies and deactivates.
 */
using UnityEngine;

public class SlowDown : MonoBehaviour {
    public float LifeTime;
    float life_time_count;
    float range;
    float effect;
    public Transform[] Effs;
    public void Init()
    {
        SoundManager.Instance.PlayClip(Eu_SoundEff.ShootSlownDown);
        // Turning the object off and on reruns OnEnable on it and its children even when it is
        // already active, which restarts effects such as SlowDownEffAni.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        life_time_count = 0;
        range = EnemyManager.SlowDownRange;
        effect  = EnemyManager.SlowDownEffect;
        // The visuals are scaled to 0.7 times the range, so a range of 10 gives a scale of 7.
        float eff = 0.7f * range;
        for (int i = 0; i < Effs.Length; i++)
        {
            Effs[i].localScale = new Vector3(eff, eff, eff);
        }
    }
    private void Update()
    {
        life_time_count += Time.deltaTime;
        if (life_time_count >= LifeTime)
        {
            EnemyManager.AllTurnNormalSpeed();
            TurnOff();
            return;
        }
        EnemyManager.SlowEnemyDown(transform.position, range, effect);
    }
    public void TurnOff()
    {
        gameObject.SetActive(false);
    }
}
