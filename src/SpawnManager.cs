/*
 * Spawns enemies into five horizontal lanes during a level and also drives the scripted tutorial
 * level. ConfirmSpawnEnemys picks up to three enemy IDs for the current level and stores them in
 * can_spawn_id; it reuses a list cached in player data or generates a new sorted one. StartSpawn
 * then sizes the spawn interval from the target count and runs SpawnEnemy, which draws from
 * can_spawn_id until the target is reached. State1 instead runs a fixed tutorial sequence. All
 * spawning goes through SpawnExternal, which needs order_list allocated first so each lane's
 * enemies get decreasing sort orders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : MonoBehaviour {
	public static SpawnManager Instance;

	/// <summary>
	/// Lane spawn positions just off the right edge, indexed by layer; the index also selects the
	/// sprite layer.
	/// </summary>
	Vector3[] SpawnPoint = { new Vector3 (13f, 2f, 0f), new Vector3 (13f, 0.5f, 0f), new Vector3 (13f, -1f, 0f), new Vector3 (13f, -2.5f, 0f), new Vector3 (13f, -4f, 0f) };
	//每生成一个怪物等待的时间
	float SpawnInterval;
	//生成怪物的排序层
	int[] order_list;
	/// <summary>
	/// Ranking used to order the chosen IDs. Because the entries equal the IDs, the ordering is by
	/// numeric ID among those listed.
	/// </summary>
	int[] comparList = { 1, 2, 3, 6, 8, 4, 9, 7, 10, 5 };
	//当前波数能生成怪物的ID
	int[] can_spawn_id;

	/// <summary>
	/// Vertical nudge for paired enemies in one lane; SpawnExternal maps any non-zero y_offset to
	/// plus or minus this value.
	/// </summary>
	float offset = 0.345f;
	public int TestEnemyId;

	public bool TestNotSpawn;

	int MaxEnemyCount;

	private float little_time;
	private float middle_time;

	int targetMonsterNumber;

	Dictionary<int, int[]> EnemySpawnList;

	void Awake () {
		Instance = this;
		// Spawning speeds up after 13.75 s of accumulated interval time and again after 41.25 s;
		// see SpawnEnemy.
		little_time = 13.75f;
		middle_time = 27.5f + little_time;
	}

	void Start () {
		ReadEnemySpawnList ();
	}

	private void SetNumber (int count, int[] list) {
		// Draws a random ID and retries recursively until it is not already in can_spawn_id, then
		// stores it at slot count.
		int number = list [Random.Range (0, list.Length)];
		for (int i = 0; i < can_spawn_id.Length; i++) {
			if (can_spawn_id [i] == number) {
				SetNumber (count, list);
				return;
			}
		}
		can_spawn_id [count] = number;
	}

	private void Update () {
		if (Input.GetKeyDown (KeyCode.A)) {
			string f = string.Empty;
			if (TestEnemyId > 9) {
				f = TestEnemyId.ToString ();
			} else {
				// Pads single-digit IDs, so 7 becomes enemy07, matching the prefab names built in
				// SpawnEnemy.
				f = '0' + TestEnemyId.ToString ();
			}
			string n = "enemy" + f;
			order_list = new int[SpawnPoint.Length];
			for (int i = 0; i < 5; i++) {
				SetEnemy (n, i);
			}
		}
		if (Input.GetKeyDown (KeyCode.K)) {
			EnemyManager.TestKillAll ();
		}

	}
	void ReadEnemySpawnList () {
		EnemySpawnList = new Dictionary<int, int[]> ();
		string str = PlayerData.Instance.GetPlayerDataString (Eu_PlayerDataString.EnemySpawnList);
		// Entries are separated by '.' and each reads 'level,id,id,id'. For example,
		// '3,1,2,4.5,1,4,7.' yields levels 3 and 5, and the trailing empty entry is skipped.
		string[] data_list = str.Split ('.');
		if (data_list.Length > 0) {
			for (int i = 0; i < data_list.Length; i++) {
				if(string.IsNullOrEmpty(data_list[i])) continue;
				string[] data = data_list [i].Split (',');	
                    int[] num = new int[3];
					num [0] = int.Parse (data [1]);
					num [1] = int.Parse (data [2]);
					num [2] = int.Parse (data [3]);
				EnemySpawnList.Add (int.Parse (data [0]), num);
			}
		}
	}

	private int[] GenerateSpawnList(){
		bool none_enemy;
		int index = 0;
		//获取解锁的敌人
		int[] eu = ConfigManager.Instance.GetUnlockEnemy (out none_enemy);
		can_spawn_id = new int[3];
		if (none_enemy) {
			// When GetUnlockEnemy reports none_enemy, its last element is kept in slot 0 and
			// random filling starts at slot 1.
			index = 1;
			can_spawn_id [0] = eu [eu.Length - 1];
		}

	
		// With three or fewer unlocked enemies, the whole unlocked array is used.
		if (can_spawn_id.Length >= eu.Length) {
			can_spawn_id =	eu;
		} else {
			for (; index < can_spawn_id.Length; index++) {
				SetNumber (index, eu);
			}

		}
		//对生成的敌人进行排序
		int max_index = int.MinValue;
		int min_index = int.MaxValue;
		// Min and max are found among the IDs present in comparList, and the middle is the first
		// remaining ID; for {7,2,9} this gives {2,7,9}.
		int mid_index = can_spawn_id [0];
		for (int i = 0; i < can_spawn_id.Length; i++) {
			for (int j = 0; j < comparList.Length; j++) {
				if (comparList [j] == can_spawn_id [i]) {
					if (comparList [j] > max_index) {
						max_index = comparList [j];
					}
					if (comparList [j] < min_index) {
						min_index = comparList [j];
					}
				}
			}
		}
		foreach (int i in can_spawn_id) {
			if (i != max_index && i != min_index) {
				mid_index = i;
				break;
			}
		}
		can_spawn_id = new int[]{ min_index, mid_index, max_index };
		return can_spawn_id;
	}

	/// <summary>
	/// 当前关卡会生成哪些怪物的编号
	/// </summary>
	/// <returns>怪物的编号</returns>
	public int[] ConfirmSpawnEnemys () {
		int g = PlayerData.Instance.GetPlayerData (Eu_PlayerData.CurrentGameState);
		int[] result = null;

		// Levels seen before reuse their stored list, so a replayed level spawns the same enemy
		// types.
		if (EnemySpawnList.ContainsKey (g)) {
			result = EnemySpawnList [g];
			can_spawn_id = result;
		} else {
			result = GenerateSpawnList ();
			EnemySpawnList.Add (g, result);
			//只保存6关内的生成怪物缓存
			if (EnemySpawnList.Count > 6) {
				
				// When a seventh level is cached, the lowest level number is evicted.
				int min = int.MaxValue;
				foreach (int i in EnemySpawnList.Keys) {
					if (min > i) {
						min = i;
					}
				}
				EnemySpawnList.Remove (min);
			}
			// Rewrites the whole cache in the format ReadEnemySpawnList parses.
			System.Text.StringBuilder sb = new System.Text.StringBuilder ();
			foreach (int key in EnemySpawnList.Keys) {
				sb.Append (key);
				foreach (int s in EnemySpawnList[key]) {
					sb.Append (',');
					sb.Append (s);
				}
				sb.Append ('.');
			}
			PlayerData.Instance.PlayerDataSetValueString (Eu_PlayerDataString.EnemySpawnList, sb.ToString ());
		}

		return result;
	}

	public void StartSpawn () {
		if (TestNotSpawn) {
			return;
		}
		int i = PlayerData.Instance.GetPlayerData (Eu_PlayerData.CurrentGameState);
		order_list = new int[SpawnPoint.Length];
		MainViewCtrl.Instance.SetStateProcess (0f);
		targetMonsterNumber = ConfigManager.Instance.GetMonsterSpawnNumber ();
		// Spreads the level over 55 seconds, so 20 monsters give 2.75 s between spawns before
		// SpawnEnemy's adjustments. SpawnEnemy reads can_spawn_id, so ConfirmSpawnEnemys must have
		// filled it first.
		SpawnInterval = 55f / targetMonsterNumber;
		ConfigManager.Instance.CalculateCoin (targetMonsterNumber, i);
		StartCoroutine (SpawnEnemy ());
	}

	public void State1 () {
		StartCoroutine (IE_State1 ());
	}

	/// <summary>
	/// Runs three tutorial waves. Each is frozen after 2 s under a mask with a pointer at the enemy
	/// or skill button, and each waits until all enemies die before progress moves to 0.3, then
	/// 0.75, then a win.
	/// </summary>
	IEnumerator IE_State1 () {
		yield return new WaitForSeconds (1);
		order_list = new int[SpawnPoint.Length];
		MainViewCtrl.Instance.SetStateProcess (0f);
		Enemy en = null;
		ConfigManager.Instance.CalculateCoin (0, 0);
		InputManager.Instance.Disable = true;
		MainViewCtrl.Instance.DisableSkillBar (0);
		en = SetEnemy ("enemy01", 2);
		yield return new WaitForSeconds (2);
		TopBar.Instance.ShowMask (true);
		EnemyManager.StopAllEnemy (true);
		LifeBarManager.Instance.ShowFinger (GameLoader.Instance.WorldToUI (en.transform.position));
		while (!EnemyManager.IsAllEnemyDie) {
			yield return null;
		}
		MainViewCtrl.Instance.SetStateProcess (0.3f);

		yield return new WaitForSeconds (0.5f);
		InputManager.Instance.Disable = true;
		SetEnemy ("enemy01", 2, -offset);
		SetEnemy ("enemy01", 2, offset);
		SetEnemy ("enemy01", 3, -offset);
		SetEnemy ("enemy01", 3, offset);
		yield return new WaitForSeconds (2);
		TopBar.Instance.ShowMask (true);
		EnemyManager.StopAllEnemy (true);
		MainViewCtrl.Instance.DisableSkillBar (1);
		LifeBarManager.Instance.ShowFinger (MainViewCtrl.Instance.GetSkillUIPos (0));
		while (!EnemyManager.IsAllEnemyDie) {
			yield return null;
		}
		MainViewCtrl.Instance.SetStateProcess (0.75f);
		yield return new WaitForSeconds (0.5f);
		MainViewCtrl.Instance.DisableSkillBar (0);
		InputManager.Instance.Disable = true;
		SetEnemy ("enemy01", 1, -offset);
		SetEnemy ("enemy01", 1, offset);
		en = SetEnemy ("enemy01", 2, -offset);
		SetEnemy ("enemy01", 2, offset);
		SetEnemy ("enemy01", 3, -offset);
		SetEnemy ("enemy01", 3, offset);
		yield return new WaitForSeconds (2);
		TopBar.Instance.ShowMask (true);
		EnemyManager.StopAllEnemy (true);
		MainViewCtrl.Instance.DisableSkillBar (3);
		LifeBarManager.Instance.ShowFinger (MainViewCtrl.Instance.GetSkillUIPos (1), GameLoader.Instance.WorldToUI (en.transform.position));
		while (!EnemyManager.IsAllEnemyDie) {
			yield return null;
		}
		GameLoader.Instance.StateWin ();
	}

	public void StopSpawn () {
		StopAllCoroutines ();
	}

	IEnumerator SpawnEnemy () {
		yield return new WaitForSeconds (1);
		float time_count = 0;
		float ecount = 0f;//当前关卡总生成的怪物数量
		// The opening phase is slower: with a 2.75 s base, the first interval is 4.125 s.
		SpawnInterval *= 1.5f;
		float target_time = little_time;
		bool count_time = true;

		while (true) {
			int index = can_spawn_id [Random.Range (0, can_spawn_id.Length)];
			string prefab_name;
			//获取生成怪物的名字
			if (index < 10) {
				prefab_name = string.Format ("enemy0{0}", index);
			} else {
				prefab_name = string.Format ("enemy{0}", index);
			}
			//获取生成怪物的层数
			int layer = Random.Range (0, SpawnPoint.Length);
			// ID 1 spawns as a pair straddling the lane. Only the second one gives coins, and the
			// pair counts as one spawn.
			if (index == 1) {
				Enemy en =	SetEnemy (prefab_name, layer, offset);
				en.NoCoin = true;
				en = SetEnemy (prefab_name, layer, -offset);
				en.NoCoin = false;

			} else if (index == 5) {
				// ID 5 is skipped 7 times in 10, and continue redraws immediately without waiting
				// or counting. When it does spawn, it never uses lane 0.
				if (Random.Range (1, 11) <= 7) {
					continue;
				} else {
					if (layer == 0) layer++;
					SetEnemy (prefab_name, layer);
				}
			} else {
				SetEnemy (prefab_name, layer);
			}

			ecount++;
			time_count += SpawnInterval;

			// Once accumulated time passes 13.75 s the interval returns to base, and after 41.25 s
			// it drops to base divided by 1.5, for example from 2.75 s to about 1.83 s. Clearing
			// count_time stops further changes.
			if (count_time && time_count > target_time) {
				SpawnInterval /= 1.5f;
				if (target_time != middle_time) {
					target_time = middle_time;
				} else {
					count_time = false;
				}
			}

			MainViewCtrl.Instance.SetStateProcess (ecount / targetMonsterNumber);
			if (ecount >= targetMonsterNumber) {
				MainViewCtrl.Instance.SetStateProcess (1f);
				GameLoader.Instance.AllEnemySpawned ();
				yield break;
			}
			yield return new WaitForSeconds (SpawnInterval);
		}

	}

	Enemy SetEnemy (string prefab_name, int layer, float y_offset = 0f) {
		return SpawnExternal (prefab_name, layer, y_offset);
	}

	public Enemy SpawnExternal (string prefab_name, int layer, float y_offset = 0f, float x = 0f) {
		if (y_offset > 0) {
			y_offset = offset;
		} else if (y_offset < 0) {
			y_offset = -offset;
		}
		// Each spawn in a lane lowers that lane's sorting order, so later enemies draw behind
		// earlier ones.
		order_list [layer]--;
		bool create;
		GameObject go = GameObjectPool.Instance.GetObject (prefab_name, out create);
		Enemy en = go.GetComponent<Enemy> ();
		en.Init ();
		if (y_offset < 0) {
			// Enemies with a negative offset use the previous layer index with a fixed order of
			// -1.
			en.SetSpriteLayer (layer - 1, -1);
		} else {
			en.SetSpriteLayer (layer, order_list [layer]);
		}
		Vector3 v3 = SpawnPoint [layer];
		if (x != 0) {
			v3.x = x;
		}
		// Aligns the enemy's Bottom child, not its pivot, with the lane height minus the offset.
		v3.y -= (en.Bottom.transform.localPosition.y + y_offset);
			go.transform.position = v3;
		go.transform.parent = GameLoader.Instance.Layer;
		return en;
	}
}
