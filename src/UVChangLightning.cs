/*
 * The electric tower's lightning bolt. It draws the LineRenderer on its own object from its own
 * position to the target given by SetTarget, again every frame so the bolt follows a moving
 * monster; with no target, or once the target is destroyed, the line is left as it was.
 */
using UnityEngine;

public class UVChangLightning : MonoBehaviour {

    LineRenderer line;//闪电线
    Transform target;//闪电目标

    void Awake()
    {
        line = GetComponent<LineRenderer>();
    }

    void Update()
    {
        if (target != null)
        {
            line.SetPosition(0, transform.position);
            line.SetPosition(1, target.position);
        }
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }
}
