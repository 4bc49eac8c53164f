/*
 * A component that holds only the public hasBeenTaken flag, which is false until something sets
 * it.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public bool hasBeenTaken;
}
