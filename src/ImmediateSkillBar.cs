/*
 * Sets each skill bar slot to an immediate-fire skill, slot i getting the i-th skill from Fire.
 */
using UnityEngine;

public class ImmediateSkillBar : SkillBar {

	internal override void InitCallBack (int i, SkillBarItem si)
	{
		si.SetSkillName (Eu_SkillName.Fire + i, Eu_SkillFireType.Immediate);
		item_list [i] = si;
	}
}
