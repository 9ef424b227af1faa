/// <summary>
/// Data holder that pairs a skill ID with how the skill fires.
/// </summary>
public class Skill {
    public int ID;
    public Eu_SkillFireType fire_type;
}
