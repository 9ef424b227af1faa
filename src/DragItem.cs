/*
 * A pooled drag icon follows the pointer across the UI canvas every frame and equips its skill
 * into whichever SkillGrid it is released over. Init must run first, because it sets the skill,
 * the parent canvas and the sprites that Update relies on. While dragging, Update raycasts the UI,
 * keeps one highlighted SkillGrid in target_grid and turns it back to normal when the pointer
 * leaves. Releasing the left button equips the skill into that grid and returns the object to the
 * pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragItem : MonoBehaviour
{

    Canvas canvas;

    /// <summary>
    /// The grid currently highlighted under the pointer, or null when there is none.
    /// </summary>
    SkillGrid target_grid;

    Eu_SkillName s_name;

    public Image Icon;

    public Image BG;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p_name">技能名稱</param>
    public void Init(Eu_SkillName p_name)
    {
        // BG stays hidden until a drag frame that finds no new grid, where it is switched on.
        BG.gameObject.SetActive(false);
        Transform parent = GameLoader.Instance.UICanvas.transform;
        transform.SetParent(parent, false);
        transform.localScale = Vector3.one;
        gameObject.SetActive(true);
        s_name = p_name;
        //找到場景中的canvas，並設定為DragItem的父物件
        canvas = GameLoader.Instance.UICanvas;
        if (canvas != null)
            transform.SetParent(canvas.transform, false);

        Icon.sprite = GameObjectPool.Instance.GetSkillIcon(s_name);
        Icon.SetNativeSize();
        Icon.rectTransform.anchoredPosition = Vector3.zero;
        BG.sprite = GameObjectPool.Instance.GetSkillBackGroundIcon(s_name);
        BG.SetNativeSize();
    }

    void Update()
    {
        //放開滑鼠左鍵
        if (Input.GetMouseButtonUp(0))
        {
            // Releasing over no grid equips nothing; the icon just goes back to the pool.
            if (target_grid != null)
            {
                target_grid.TurnNormal();
                target_grid.EquipSkill(s_name);
                // Cleared so that a reused pooled object starts without a target.
                target_grid = null;
            }
            GameObjectPool.Instance.ReturnObject(gameObject);
        }
        else
        {
            Vector2 position = Vector2.one;

            //把滑鼠位置轉為canvas的位置
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, canvas.worldCamera, out position);
            transform.localPosition = position;

            PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
            pointerEventData.position = Input.mousePosition;

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerEventData, results);
            if (results.Count > 0)
            {
                #region 找當前滑鼠的obj屬性

                foreach (var result in results)
                {
                    // Still over the same grid, so the highlight is kept and the rest of the frame
                    // is skipped.
                    if (target_grid != null && result.gameObject == target_grid.gameObject)
                        return;
                    var grid = result.gameObject.GetComponent<SkillGrid>();
                    if (grid != null)
                    {
                        if (target_grid != null)
                            target_grid.TurnNormal();
                        target_grid = grid;
                        target_grid.TurnHightLight();
                        return;
                    }
                }


                #endregion

            }

            // No grid was hit this frame, so any previous highlight is removed.
            if (target_grid != null)
            {
                target_grid.TurnNormal();
                target_grid = null;
            }
            BG.gameObject.SetActive(true);
        }
    }

}
