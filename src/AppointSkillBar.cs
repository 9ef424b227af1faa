/*
 * Fills skill-bar slots 0 through 10 with consecutive skill names starting at RockSpine, all set
 * to the Appoint fire type.
 */
using UnityEngine;
using UnityEngine.UI;

public class AppointSkillBar : SkillBar
{

    internal override void InitCallBack(int i, SkillBarItem si) {
        if (i < 11) {
            si.SetSkillName(Eu_SkillName.RockSpine + i, Eu_SkillFireType.Appoint);
            item_list[i] = si;
        }
    }

}
