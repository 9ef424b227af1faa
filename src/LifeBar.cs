/*
 * A slider health bar that, every frame, moves to the UI position of its Enemy's LifeBarPos and
 * hands itself back to its LifeBarManager once it has no target.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeBar : MonoBehaviour
{
    Slider slider;

    Enemy _target;

    public Enemy Target
    {
        get
        {
            return _target;
        }

        set
        {
            _target = value;
        }
    }

    public LifeBarManager Manager;

    void Awake()
    {
        slider = GetComponent<Slider>();
    }
    void Update()
    {
        FollowTarget();
    }
    public void SetValue(float value)
    {
        slider.value = value;
    }

    public void FollowTarget()
    {
        // With no target the bar goes back to the pool, which deactivates it and so stops its
        // Update; a reused bar keeps its old Target until the caller assigns a new one.
        if (Target == null)
        {
            Manager.ReturnToManager(this);
            return;
        }
        transform.position = GameLoader.Instance.WorldToUI(Target.LifeBarPos.position);
    }
}
