/*
 * Plain data component holding a blockSpin flag, false by default, and a stingAttach transform.
 */
using UnityEngine;

public class Skin : MonoBehaviour
{
    public bool blockSpin = false;
    public Transform stingAttach;
}
