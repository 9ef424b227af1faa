/*
 * Drives one pooled enemy. Init scales HP by stage and registers the enemy with EnemyManager, and
 * Update walks it left until its x reaches WallOffset, where it attacks. GetDamage lowers HP,
 * flashes the sprite, shows a life bar and starts a short knockback. At zero HP, Die may spawn
 * split enemies, pays coins, plays an effect, drops an item and recycles the object. Invisible
 * enemies fade out after walking for InvisibTime seconds and reappear when hit, slowed or at the
 * wall.
 */
using UnityEngine;
using System.Collections;

public class Enemy : MonoBehaviour
{
	public float MoveSpeed;
	private float MoveSpeedRecord;

	/// <summary>
	/// Knockback speed in units per second; every GetDamage call overwrites it.
	/// </summary>
	private float beat_back_dis = 7;

	public int OriginalHP;
	public int HP;
	public int Max_HP;
	private bool is_beat_backing;

	private float beat_back_time = 0.07f;

	private LifeBar life_bar;
	private Transform model;

	public float WallOffset;       //城墙偏移量

	public bool NoCoin; //分裂怪不掉落金币

	public bool IsBoss;
	public bool IsLight;
	public bool IsSplit;
	public bool IsBoom;
	public bool IsInvisible;              //隐身

	public float InvisibTime;             //隐身时长
	private float invisib_time_count = 0; //隐身时间计算
	/// <summary>
	/// Set once fading starts or while the enemy is slowed, so InvisibOnly stops counting.
	/// </summary>
	private bool is_forbid_invisib = false; //不应该再进入隐身状态


	public bool IsDead {
		get{ return HP <= 0;}
	}

	//延时读取组件
	private Animator ani;
	private SpriteRenderer sprite_renderer;
	private SpriteRenderer shadow_renderer;

	private Transform _bottom;
	public Transform Bottom
	{
		get{
			if (_bottom == null) {
				_bottom = transform.Find ("shadow");
			}
			return _bottom;
		}
	}

	private Transform _life_bar_pos;
	public Transform LifeBarPos {
		get{ 
			if (_life_bar_pos == null) {
				_life_bar_pos = transform.Find ("life_bar_pos");
			}
			return _life_bar_pos;
		}
	}

	/// <summary>
	/// Needs a child named model with a SpriteRenderer and Animator, and a child named shadow with
	/// a SpriteRenderer.
	/// </summary>
	void Awake ()
	{
		MoveSpeedRecord = MoveSpeed;

		model = transform.Find ("model");

		shadow_renderer = transform.Find ("shadow").GetComponent<SpriteRenderer> ();

		sprite_renderer = model.GetComponent<SpriteRenderer> ();

		ani = model.GetComponent<Animator> ();
	}



	/// <summary>
	/// 从对象池生成-初始化多个属性
	/// </summary>
	public void Init ()
	{
		// Pooled objects keep their last alpha and hidden shadow, so invisible enemies are made
		// visible again when reused.
		if (IsInvisible) {
			is_forbid_invisib = false;
			invisib_time_count = 0;

			Color col = sprite_renderer.color;
			col.a = 1;
			sprite_renderer.color = col;

			shadow_renderer.gameObject.SetActive (true);
		}

		int stateLevel = PlayerData.Instance.GetPlayerData (Eu_PlayerData.CurrentGameState);

		// Example: OriginalHP 100 at stage 10 gives 100 × 1.5 = 150 for both HP and Max_HP; the
		// cast truncates.
		Max_HP =  HP = (int)(OriginalHP * (1 + stateLevel*0.05f));

		EnemyManager.AddEnemy (this);
	}



	private void SetLifeBarValue ()
	{
		float value = HP * 1.0f / Max_HP;
		life_bar.SetValue (value);
	}


	//设置渲染层和顺序
	public void SetSpriteLayer (int p_layer, int order)
	{
		string str_layer = string.Empty;

		// Negative layers draw on Eff_Back; all others use EnemyN, which Die parses back into a
		// number.
		if (p_layer < 0)
			str_layer = "Eff_Back";
		else
			str_layer = "Enemy" + p_layer;

		sprite_renderer.sortingLayerName = str_layer;
		sprite_renderer.sortingOrder = order;

		//阴影渲染设置
		shadow_renderer.sortingLayerName = str_layer;
		shadow_renderer.sortingOrder = order-1;
	}



	/// <summary>
	/// 脱离隐身状态
	/// </summary>
	void BreakInvisib ()
	{
		//如果怪物由隐身协程正在进行则停止
		StopCoroutine ("DoInvisib");

		is_forbid_invisib = false;
		invisib_time_count = 0;

		Color col = sprite_renderer.color;
		col.a = 1;
		sprite_renderer.color = col;
		
		// The bar exists only after a damaging hit, and DoInvisib may have hidden it.
		if (life_bar != null)
		{
			life_bar.FollowTarget();
			life_bar.gameObject.SetActive(true);
		}
		
		shadow_renderer.gameObject.SetActive (true);
	}


	void InvisibOnly(){
		if (is_forbid_invisib)
			return;

		invisib_time_count += Time.deltaTime;
		if (invisib_time_count >= InvisibTime) {
			is_forbid_invisib = true;
			StartCoroutine ("DoInvisib");
		}
	}


	void Update ()
	{
		if (HP <= 0)
			return;

		// To the right of the wall line the enemy walks left unless it is being knocked back; at
		// or past the line it stops and attacks.
		if (transform.position.x > WallOffset) {
			ani.SetBool ("CanAttack", false);

			if (!is_beat_backing) {

				if (IsInvisible) {
					InvisibOnly();
				}

				transform.Translate (Vector3.left * Time.deltaTime * MoveSpeed);
			}
		} else {
			if (IsInvisible) {
				BreakInvisib();
			}

			// Boom enemies destroy themselves when they reach the wall and deal 6 damage to it.
			if (IsBoom) {
				Die ();
				//城墙收到伤害
				Wall.Instance.WallGetDamage (6);
			}
			ani.SetBool ("CanAttack", true);
		}
	}
	
	/// <summary>
	/// 回收
	/// </summary>
	public void Recycle ()
	{
		if (life_bar != null) {
			life_bar.Target = null;
			life_bar = null;
		}
		
		TurnNormal ();

		RecoverFromSlowDown ();

		is_beat_backing = false;
		ani.speed = 1f;

		StopAllCoroutines ();
		
		GameObjectPool.Instance.ReturnObject (gameObject);
	}
	
	/// <summary>
	/// This parameterless overload lets Invoke("Die") reach the method by name.
	/// </summary>
	void Die() {
		Die (false);

	}

	void Die (bool dontSplit)
	{
		if (IsSplit) {
			// With dontSplit, a split enemy calls GetCoinWhenEnemyDie here, and again below unless
			// NoCoin is set.
			if (dontSplit) {

				PlayerData.Instance.GetCoinWhenEnemyDie();
			} else {
				int layer;
				// Turns a layer name such as Enemy3 into 3; for Eff_Back the parse fails and layer
				// is 0.
				int.TryParse (sprite_renderer.sortingLayerName.Replace("Enemy", string.Empty), out layer);

				Enemy en = SpawnManager.Instance.SpawnExternal ("enemy08_1", layer, 0.5f, transform.position.x);
				en.NoCoin = true;
				en = SpawnManager.Instance.SpawnExternal ("enemy08_1", layer, -0.5f, transform.position.x);
				en.NoCoin = true;
			}


		}

		if(!NoCoin)
			PlayerData.Instance.GetCoinWhenEnemyDie();

		string eff_name = "die_eff";

		if (IsBoom) {

			eff_name = "boom_eff";
			// Example: Max_HP 150 passes 15 by integer division, with a radius of 3.5.
			EnemyManager.BoomEnemy (transform.position, 3.5f, Max_HP / 10);
		}

		EffBase ef = GameObjectPool.Instance.GetObject (eff_name).GetComponent<EffBase> ();
		ef.transform.position = transform.position;
		ef.Init ();

		// The item drops at the shadow's position.
		GameLoader.Instance.DropItem (shadow_renderer.transform.position);

		EnemyManager.RemoveEnemy (this);
		Recycle();
	}

	public void GetDamage (int damage, float beat_back_dis = 7f, bool p_can_beat_back_boss = false, bool dontSplit = false)
	{
		if (HP <= 0)
			return;
		
		SoundManager.Instance.PlayClip (Eu_SoundEff.HitArrow);

		can_beat_back_boss = p_can_beat_back_boss;

		this.beat_back_dis = beat_back_dis;

		HP -= damage;

		if (HP <= 0) {
			
			// An enemy killed while fully faded is deregistered now and Die runs 0.2 s later.
			// Meanwhile the code falls through to reveal the enemy and play the hit reaction.
			if (IsInvisible && !shadow_renderer.gameObject.activeSelf) {
				
				EnemyManager.RemoveEnemy (this);
				
				Invoke ("Die", 0.2f);
			} else {
				Die(dontSplit);
				return;
			}
		}

		if (IsInvisible) {
			BreakInvisib();
		}
	

		// Hits that do zero damage still flash and knock back, but they neither create nor update
		// the life bar.
		if (damage != 0) {

			if (life_bar == null) {
				//绑定生命值血条
				life_bar = LifeBarManager.Instance.GetLifeBar ();
				life_bar.Target = this;
				life_bar.FollowTarget ();
			}

			SetLifeBarValue ();
		}
		Flash ();
		// Resetting the shared timer lengthens a knockback that is already running instead of
		// starting a second one.
		beat_back_time_count = 0f;

		if (!is_beat_backing) {

			ani.speed = 0f;

			StartCoroutine (BeatBack ());
		}
	}

	private bool can_beat_back_boss;

	float beat_back_time_count;

	IEnumerator BeatBack ()
	{
		is_beat_backing = true;

		//没超过被击退时间 不会中断击退
		while (true) {
			// Bosses stay in place unless the hit allowed knockback, but the timer still runs.
			if (!IsBoss || can_beat_back_boss) {

				float beat_back_speed = beat_back_dis;

				if (IsLight) {
					// Example: the default 7 becomes 17.5 units/s, which moves the enemy about 1.2
					// units over 0.07 s.
					beat_back_speed *= 2.5f;
				}

				transform.Translate (Vector3.right * Time.deltaTime * beat_back_speed);
			}

			beat_back_time_count += Time.deltaTime;

			if (beat_back_time_count >= beat_back_time) {
				ani.speed = 1f;
				break;
			}

			yield return null;
		}

		is_beat_backing = false;
	}

	public void TurnRed(){
		Color col = sprite_renderer.color;
		col.b = 0.5f;
		col.g = 0.5f;
		sprite_renderer.color = col;
	}

	public void TurnNormal(){
		Color col = sprite_renderer.color;
		col.b = col.g = 1f;
		sprite_renderer.color = col;

	}

	public void SlownDown(float speed){
		//关闭隐身
		if (IsInvisible) {
			BreakInvisib ();
			// Stays set so invisibility cannot restart until RecoverFromSlowDown clears it.
			is_forbid_invisib = true;
		}

		// Both speeds become 2 - speed, replacing MoveSpeed rather than scaling it; for example,
		// 1.5 gives 0.5.
		float slow_speed = 2 - speed;
		ani.speed = slow_speed;
		MoveSpeed = slow_speed;
	}

	public void RecoverFromSlowDown()
	{
		is_forbid_invisib = false;
		invisib_time_count = 0;
		ani.speed = 1f;
		MoveSpeed = MoveSpeedRecord;
	}


	float FlashSpeed = 5f;

	void Flash(){

		StopCoroutine ("DoFlash");
		StartCoroutine ("DoFlash");
	}

	IEnumerator DoFlash(){
		// Starts with green and blue at 0.3 and fades to white in about 0.14 s at FlashSpeed 5;
		// alpha is forced to 1 throughout.
		float red = 0.3f;
		sprite_renderer.color = new Color (1, red, red, 1f);
		while (true) {
			red += Time.deltaTime * FlashSpeed;

			if (red >= 1) {
				sprite_renderer.color = new Color (1,1 ,1 , 1f);
				break;
			}else
				sprite_renderer.color = new Color (1,red, red , 1f);

			yield return null;
			
		}
	}


	IEnumerator DoInvisib(){

		float value = 1f;

		while (true) {
			
			// Alpha falls by 0.5 per second, so the enemy vanishes in about 2 s; the hidden shadow
			// is what GetDamage checks to detect a faded enemy.
			value -= Time.deltaTime * 0.5f;

			if (value <= 0) {
				sprite_renderer.color = new Color (1,1, 1, 0);

				if(life_bar != null)
					life_bar.gameObject.SetActive (false);

				shadow_renderer.gameObject.SetActive (false);
				break;
			}else
				sprite_renderer.color = new Color (1,1, 1, value);

			yield return null;
			
		}

	}



	public bool DrawTest;
	public float DrawRange;

	/// <summary>
	/// Draws an editor gizmo sphere of radius DrawRange around the enemy while DrawTest is on.
	/// </summary>
	void OnDrawGizmos()
	{
		if (DrawTest) {
			Gizmos.DrawSphere (transform.position, DrawRange);
		}
	}

	//停止动画和移动
	public void Stop(){
		// RecoverFromSlowDown restores both speeds.
		ani.speed = 0;
		MoveSpeed = 0;
	}
}//class
