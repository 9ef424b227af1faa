/*
 * Puts this object's mesh renderer on the Eff_Fornt2 sorting layer at start.
 */
using UnityEngine;

public class renderorder : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GetComponent<MeshRenderer> ().sortingLayerName = "Eff_Fornt2";
	}
	
}
