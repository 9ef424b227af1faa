/*
 * Hit deals circle damage at this position using the rock spine range; End deactivates the object.
 */
using UnityEngine;
using System;

public class Eff : MonoBehaviour {

	public Action HitAction;

	public void Hit(){

		EnemyManager.CricleDamage (transform.position, EnemyManager.RockSpineRange, Eu_SkillName.RockSpine, true);
	}

	public void End(){
		gameObject.SetActive (false);
	}
}
