/*
 * Works out coin amounts per stage and logs test values.
 */
using UnityEngine;
using UnityEngine.UI;

public class math : MonoBehaviour {


	void DoMath(){


		Debug.Log(GetCoinByStatePLun(State,11,5));


		Debug.Log (GetCoinByStatePLun (State, 11, 5) / 11);
	}


	int State = 0;
	int Lun = 0;
	int StatePLun = 5;
	int OneSkillCoin = 200;
	int SkillUpgradeIn = 600;

	int GetCoinByStatePLun(int state,int skillNumber,int statePLun){


		float t1 = 0;
		float t2 = 1;

		// t1 sums 1.1^i for i below statePLun; for 5 that is about 6.105.
		for (int i = 0; i < statePLun; i++) {

			for (int j = 0; j < i; j++) {

				t2 *= 1.1f;
			}

			t1 += t2;

			t2 = 1;
		}




		// Example: 11 skills at 200 give 2200 / 6.105 ≈ 360.4.
		float t3 = (OneSkillCoin*skillNumber) /  t1;

		int t5 = state / statePLun;


		// With state 7 and statePLun 5, t5 is 1, so the value takes two ×1.1 steps.
		for (int i = 0; i < state - (statePLun*t5); i++) {
			
			t3 *= 1.1f;
		}


		// Integer arithmetic: when t5 is 1 this adds 600 × 11 / 5 = 1320.
		t3 += t5 * SkillUpgradeIn*11 / statePLun;

		int t6 = (int)t3;


		if(t3 - t6 >= 0.5f)
			t6++;

		return t6;
	}


	// Use this for initialization
	void Start () {


		//level  aar经验倍数
		float exp = 1100;
		for (int i = 0; i < 40; i++) {
			
			Debug.Log (exp);

			exp *= 1.5f;
		}
	}
}
