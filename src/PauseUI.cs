/*
 * Sets the global time scale to the given value; 0 pauses the game and 1 resumes it.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour {

	public void PauseChange(int value){
		Time.timeScale = value;
	}
}
