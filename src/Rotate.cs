/*
 * Spins this object every frame by eulerAngles times speed per second, independent of frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed;
    public Vector3 eulerAngles;

    private void Update()
    {
        transform.Rotate(eulerAngles * speed * Time.deltaTime);
    }
}
