/*
 * Sets each skill bar slot to an immediate-fire skill, with slot i getting enum value i+1.
 */
using UnityEngine;

public class ImmediateSkillBar : SkillBar {

	internal override void InitCallBack (int i, SkillBarItem si)
	{
		si.SetSkillName ((Eu_SkillName)(i+1), Eu_SkillFireType.Immediate);
		item_list [i] = si;
	}
}
