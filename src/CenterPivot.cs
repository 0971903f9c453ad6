using UnityEngine;

/// <summary>
/// Moves its object so that the centre of its renderer's bounds is at its parent's position, so a
/// preview part shows centred.
/// </summary>
public class CenterPivot : MonoBehaviour
{
    void Start()
    {
        transform.position += transform.parent.position - GetComponent<Renderer>().bounds.center;
    }
}
