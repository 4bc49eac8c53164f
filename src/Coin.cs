/*
 * Reinit sets the Rigidbody's velocity to zero and leaves its position and angular velocity as
 * they are.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    public void Reinit()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
    }
}
