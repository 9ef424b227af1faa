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


		float growth_sum = 0;
		float growth = 1;

		// growth_sum sums 1.1^i for i below statePLun; for 5 that is about 6.105.
		for (int i = 0; i < statePLun; i++) {

			for (int j = 0; j < i; j++) {

				growth *= 1.1f;
			}

			growth_sum += growth;

			growth = 1;
		}




		// Example: 11 skills at 200 give 2200 / 6.105 ≈ 360.4.
		float coin = (OneSkillCoin*skillNumber) /  growth_sum;

		int rounds = state / statePLun;


		// With state 7 and statePLun 5, rounds is 1, so the value takes two ×1.1 steps.
		for (int i = 0; i < state - (statePLun*rounds); i++) {
			
			coin *= 1.1f;
		}


		// Integer arithmetic: when rounds is 1 this adds 600 × 11 / 5 = 1320.
		coin += rounds * SkillUpgradeIn*11 / statePLun;

		int result = (int)coin;


		if(coin - result >= 0.5f)
			result++;

		return result;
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
