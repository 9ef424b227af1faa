/*
 * Scales a two-part particle effect, made of the root system and its first child's system, to a
 * given range.
 */
using UnityEngine;

public class EffSize : MonoBehaviour {

    ParticleSystem[] p_list;

    // Use this for initialization
    void Awake()
    {
        p_list = new ParticleSystem[2];
        p_list[0] = GetComponent<ParticleSystem>();
        p_list[1] = transform.GetChild(0).GetComponent<ParticleSystem>();
    }
	
	/// <summary>
	/// At range 1.5 the sizes are 3 and 2; both scale linearly, so range 3 gives 6 and 4.
	/// </summary>
	public void SetSize(float range)
    {
        // 中心比例
        p_list[0].startSize = 3.0f * (range / 1.5f);
        // 光圈比例
        p_list[1].startSize = 2.0f * (range / 1.5f);
    }
}
