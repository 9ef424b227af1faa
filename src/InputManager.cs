/*
 * Turns left-button or touch input into world positions and hands them to subscribers. While the
 * button is held, MouseDownlAction fires every frame unless the pointer is over UI. MouseUpAction
 * fires once on release, with no UI check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;
    public System.Action<Vector3> MouseDownlAction;
    public System.Action<Vector3> MouseUpAction;
    public bool Disable;

    private void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        if (Disable)
        {
            return;
        }

        if (Input.GetMouseButton(0) && MouseDownlAction != null && !IsPointerOverUIObject())
        {
            Vector3 mousePosition = Input.mousePosition;
            // Both z values are flattened so the callback gets a point on the z = 0 game plane.
            mousePosition.z = 0;
            Vector3 worldpos = Camera.main.ScreenToWorldPoint(mousePosition);
            worldpos.z = 0f;
            MouseDownlAction(worldpos);
        }

        if (Input.GetMouseButtonUp(0) && MouseUpAction != null)
        {
            Vector3 mousePosition = Input.mousePosition;
            mousePosition.z = 0;
            Vector3 worldpos = Camera.main.ScreenToWorldPoint(mousePosition);
            worldpos.z = 0f;
            MouseUpAction(worldpos);
        }
    }

    public bool IsPointerOverUIObject()
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();

        EventSystem.current.RaycastAll(pointerData, results);

        if (results.Count > 0)
        {
            foreach (RaycastResult rRst in results)
            {
                // Any hit whose name lacks LifeBar counts as UI: a hit on only a LifeBar gives
                // false, while a LifeBar plus a button gives true.
                if (rRst.gameObject.name.Contains("LifeBar") == false)
                {
                    return true;                    
                }
            }
        }
        return false;
    }
}
