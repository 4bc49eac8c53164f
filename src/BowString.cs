using UnityEngine;

/// <summary>
/// Draws its LineRenderer from this end of the bow to the Anchor the equipped skin gives.
/// </summary>
public class BowString : MonoBehaviour
{
    public Transform Anchor;

    void LateUpdate()
    {
        LineRenderer line = GetComponent<LineRenderer>();
        if (Anchor != null && line != null)
        {
            line.positionCount = 2;
            line.SetPositions(new Vector3[] { transform.position, Anchor.position });
        }
    }
}
