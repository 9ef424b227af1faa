/*
 * Moves right every frame and goes back to the pool as soon as the circle check around it reports
 * a hit.
 */
using UnityEngine;

public class Bullet : Bullet_Base {

	// Update is called once per frame
	void Update () {
		transform.Translate (MoveSpeed * Time.deltaTime * Vector3.right);


		bool get_trigger = EnemyManager.CricleDamage (transform.position, TriggerDistance,Eu_SkillName.Arrow,false);

		if (get_trigger)
		{
			ReturnToPool ();
		}
	}
}
