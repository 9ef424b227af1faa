/*
 * Shows a targeting preview for an active skill and fires the skill when the mouse is released.
 * ShowRange sizes one of three sprite shapes, pauses tower shooting, and subscribes OnMouseDown
 * plus one skill-specific release handler to InputManager. OnMouseDown then moves or rotates the
 * preview and asks EnemyManager to highlight the enemies inside it. Each release handler
 * unsubscribes itself, clears highlights, hides this object and places or starts the skill's
 * effect at the preview position, while StateEnd tears everything down when a level state ends.
 */
using UnityEngine;

public class SkillRange : MonoBehaviour {
	public static SkillRange Instance;
	public bool DrawTest;

	/// <summary>
	/// Reach of the current skill; it is set only in ShowRange and reused by OnMouseDown for enemy
	/// highlighting.
	/// </summary>
	private float skill_range;
	private Eu_SkillName current_skill;


	public SpriteRenderer CircleRange;
	public SpriteRenderer RectRange;
	public SpriteRenderer LineRange;
	public Transform LineRangeTra;
	public Eff RockSpine;
	public BladeStome BladeStome;
	public SlowDown SlowDown;
	public ArcaneWall ArcaneWall;
	void Awake () {
		Instance = this;
		// The preview starts hidden; ShowRange activates it and the release handlers hide it
		// again.
		gameObject.SetActive (false);
		RockSpine.gameObject.SetActive (false);
	}

	public void ShowRange (Eu_SkillName name) {
		current_skill = name;
		// All three shapes are zeroed first, so only the one sized below is visible, whatever
		// shape the previous skill used.
		CircleRange.size = Vector2.zero;
		RectRange.size = Vector2.zero;
		LineRange.size = Vector2.zero;
		Tower.Instance.ChangeShootState (false);

		InputManager.Instance.MouseDownlAction += OnMouseDown;
		gameObject.SetActive (true);

		switch (name) {
		case Eu_SkillName.RockSpine:
			skill_range = EnemyManager.RockSpineRange;
			InputManager.Instance.MouseUpAction += ACT_RockSpine;
			// Circle sprite size is a diameter, so a range of 1.5 gives a 3 by 3 circle.
			CircleRange.size = new Vector2 (skill_range * 2, skill_range * 2);
			GoToMousePoint ();
			break;
		case Eu_SkillName.BladeStome:
			skill_range = EnemyManager.BladeStomeRange;
			InputManager.Instance.MouseUpAction += ACT_BladeStome;
			CircleRange.size = new Vector2 (skill_range * 2, skill_range * 2);
			GoToMousePoint ();
			break;
		case Eu_SkillName.SlowDown:
			skill_range = EnemyManager.SlowDownRange;
			InputManager.Instance.MouseUpAction += ACT_SlownDown;
			RectRange.size = new Vector2 (skill_range * 2, 8f);
			GoToMousePoint ();
			break;
		case Eu_SkillName.ArcaneWall:
			skill_range = EnemyManager.ArcaneWallBeatBackRange;
			InputManager.Instance.MouseUpAction += ACT_ArcaneWall;
			RectRange.size = new Vector2 (skill_range * 2,9f);
			GoToMousePoint ();
			break;
		case Eu_SkillName.ForceSweep:
			skill_range = EnemyManager.ForceSweepRange;
			InputManager.Instance.MouseUpAction += ACT_ForceSweep;
			LineRange.size = new Vector2 (25f, skill_range * 1.8f);
			// The sweep line pivots from the world origin instead of following the mouse.
			transform.position = Vector3.zero;

			break;
		default:
			Debug.LogError ("尝试使用技能" + name + "失败");
			break;

		}
	}

	void GoToMousePoint () {
		Vector3 v3 = Input.mousePosition;
		v3.z = 0f;
		Vector3 tar = Camera.main.ScreenToWorldPoint (v3);
		tar.z = 0f;
		transform.position = tar;
	}

	void LimitPos (float range, Vector3 v3, bool y0 = false) {
		// Keeps the shape inside the horizontal play bounds: with range 2 the centre x is clamped
		// to between -5.9 and 9.3. The y0 flag pins rectangle skills to the horizontal centre
		// line.
		float right_max = 11.3f - range;
		float left_max = -7.9f + range;
		if (v3.x > right_max) {
			v3.x = right_max;
		}
		if (v3.x < left_max) {
			v3.x = left_max;
		}
		v3.z = 0f;
		if(y0)
		{
			v3.y = 0f;
		}
		transform.position = v3;
	}
	void OnMouseDown (Vector3 v3) {
		switch (current_skill) {
		case Eu_SkillName.RockSpine:
			LimitPos (EnemyManager.RockSpineRange, v3);
			EnemyManager.RangeTrueRed (transform.position, skill_range);
			break;
		case Eu_SkillName.ForceSweep:
			Vector3 world_point = Tower.Instance.MousePointToWorld (v3);
			world_point.z = 0f;
			//超出下方90度范围，就不显示线了
			if (Vector3.Angle (world_point, Vector3.right) > 90f) {
				return;
			}
			// Highlights enemies along the line from the pivot toward the pointer; returning early
			// above keeps the previous rotation and highlight.
			EnemyManager.LineTrueRed (LineRangeTra.position, world_point, EnemyManager.ForceSweepRange);
			v3.z = 0f;
			LookAt2D (LineRangeTra, v3);
			break;
		case Eu_SkillName.BladeStome:
			LimitPos (EnemyManager.BladeStomeRange, v3);
			EnemyManager.RangeTrueRed (transform.position, skill_range);
			break;
		case Eu_SkillName.SlowDown:
			LimitPos (EnemyManager.SlowDownRange, v3, true);
			EnemyManager.RectTrueRed (transform.position, skill_range);
			break;
		case Eu_SkillName.ArcaneWall:
			LimitPos (EnemyManager.ArcaneWallBeatBackRange, v3, true);
			EnemyManager.RectTrueRed (transform.position, skill_range);
			break;
		}
	}

	/// <summary>
	/// Only clears highlights and hides the preview. ActCommon also drops the mouse-down
	/// subscription and tells the tower the skill ended, which ACT_BladeStome does not request.
	/// </summary>
	void BSCommon () {
		EnemyManager.AllTurnNormal ();
		gameObject.SetActive (false);
	}

	void ActCommon () {
		BSCommon ();
		InputManager.Instance.MouseDownlAction -= OnMouseDown;
		Tower.Instance.OnAppiontSkillEnd ();
	}

	void ACT_RockSpine (Vector3 v3) {
		SoundManager.Instance.PlayClip (Eu_SoundEff.ShootRockSpine);
		InputManager.Instance.MouseUpAction -= ACT_RockSpine;
		ActCommon ();
		RockSpine.transform.position = transform.position;
		// Deactivating first restarts the effect even if it is still running from a previous cast.
		RockSpine.gameObject.SetActive (false);
		RockSpine.gameObject.SetActive (true);
	}
	void ACT_BladeStome (Vector3 v3) {
		InputManager.Instance.MouseUpAction -= ACT_BladeStome;
		BSCommon ();
		BladeStome.Init ();
		BladeStome.transform.position = transform.position;
		BladeStome.gameObject.SetActive (true);
	}
	void ACT_SlownDown (Vector3 v3) {
		InputManager.Instance.MouseUpAction -= ACT_SlownDown;
		ActCommon ();
		SlowDown.Init ();
		SlowDown.transform.position = transform.position;
		SlowDown.gameObject.SetActive (true);
	}
	void ACT_ArcaneWall (Vector3 v3) {
		InputManager.Instance.MouseUpAction -= ACT_ArcaneWall;
		ActCommon ();
		ArcaneWall.transform.position = transform.position;
		ArcaneWall.Init ();

	}
	void ACT_ForceSweep (Vector3 v3) {
		SoundManager.Instance.PlayClip (Eu_SoundEff.ShootForceSweep);
		InputManager.Instance.MouseUpAction -= ACT_ForceSweep;
		ActCommon ();
		GameObject go = GameObjectPool.Instance.GetObject ("force_sweep");
		Bullet_Base bb = go.GetComponent<Bullet_Base> ();
		bb.Init ();
		go.transform.position = Tower.Instance.transform.position;
		// The projectile starts at the tower and inherits the preview line's rotation.
		go.transform.rotation = LineRangeTra.rotation;
	}

	void LookAt2D (Transform tra, Vector3 target) {
		Vector3 vectorToTarget = tra.InverseTransformPoint (target);
		vectorToTarget.Normalize ();
		// Rotates incrementally so the transform's local x-axis turns toward the target. A target
		// along local up gives an angle of 0 and a 90 degree turn; a target along local x gives 90
		// and no turn.
		float rot = Mathf.Atan2 (vectorToTarget.x, vectorToTarget.y) * Mathf.Rad2Deg;
		rot = 90f - Mathf.Abs (rot);
		tra.Rotate (0, 0, rot);
	}

	public void StateEnd () {
		BladeStome.TurnOff ();
		SlowDown.TurnOff ();
		InputManager.Instance.MouseDownlAction -= OnMouseDown;
		// Assigning null removes every mouse-up subscriber at once, whichever skill handler was
		// pending.
		InputManager.Instance.MouseUpAction = null;
		gameObject.SetActive (false);
	}

}
