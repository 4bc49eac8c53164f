using UnityEngine;

/// <summary>
/// Keeps the camera at the offset it had from the first target it was given; with no target it
/// stays where it is.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public bool lerping;
    public float lerpSpeed = 10f;

    [SerializeField]
    private Transform target;
    private Vector3 offset;
    private bool hasOffset;

    public Transform Target
    {
        get
        {
            return target;
        }
        set
        {
            target = value;
            TakeOffset();
        }
    }

    void Start()
    {
        TakeOffset();
    }

    void TakeOffset()
    {
        if (!hasOffset && target != null)
        {
            offset = transform.position - target.position;
            hasOffset = true;
        }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        Vector3 goal = target.position + offset;
        transform.position = lerping ? Vector3.Lerp(transform.position, goal, lerpSpeed * Time.deltaTime) : goal;
    }
}
