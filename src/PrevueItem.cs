/*
 * Sets the preview image to the pool's icon for an enemy ID, at native size and with a per-ID
 * offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrevueItem : MonoBehaviour {

	public Image EnemyImage;

	/// <summary>
	/// Indexed by ID, so valid IDs are 0 to 10; IDs 0 and 1 get no offset.
	/// </summary>
	private Vector3[] pos_list = new Vector3[]{
		new Vector3(0,0,0),
		new Vector3(0,0,0),
		new Vector3(17f,-25f,0),
		new Vector3(8f, -13f, 0),
		new Vector3(50f,-15f,0),
		new Vector3(5f,-65f,0),
		new Vector3(-42f,-28f,0),
		new Vector3(-3f,-9f,0),
		new Vector3(3f,-4f,0),
		new Vector3(-13f,-32f,0),
		new Vector3(-20f,-33f,0),
	};

	public void LoadEnemyImage(int ID){
		Sprite spr = GameObjectPool.Instance.GetEnemyPrevueIcon(ID);

		EnemyImage.sprite = spr;
		EnemyImage.SetNativeSize ();

		EnemyImage.transform.localPosition = pos_list[ID];
	}
}
