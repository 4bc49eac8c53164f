/*
 * Describes a track segment's extent along z: it begins at its z plus Offset and runs for Size
 * units.
 */
using UnityEngine;

public class Pattern : MonoBehaviour {

    public float Size;      // Z
    public float Offset;    // Z
    public GameObject Content;
}
