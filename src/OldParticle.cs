/*
 * Moves this object's renderer onto the Eff_Fornt sorting layer at start.
 */
using UnityEngine;

public class OldParticle : MonoBehaviour {

	void Start(){
		GetComponent<Renderer> ().sortingLayerName = "Eff_Fornt";
	}
}
