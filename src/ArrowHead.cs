using UnityEngine;

/// <summary>
/// Guide arrow: faces the stop that Parking points it at.
/// </summary>
public class ArrowHead : MonoBehaviour
{
    public static ArrowHead arrow;
    public Transform Target;

    void Awake()
    {
        arrow = this;
    }

    void Update()
    {
        if (Target)
        {
            transform.LookAt(Target);
        }
    }
}
