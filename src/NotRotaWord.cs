/*
 * Sets world rotation to zero every frame, overriding whatever parents or animation apply.
 */
using UnityEngine;

/// <summary>
/// 文字不允许发生旋转(动画引发旋转)
/// </summary>
public class NotRotaWord : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		transform.eulerAngles = Vector3.zero;
	}
}
