/*
 * Holds minimum and maximum bloom values plus bloom entry points that other components call.
 */
using UnityEngine;

public class BloomWrapper : MonoBehaviour
{
	public float minBloom = 0.01f;
	public float maxBloom = 10.0f;

	public void Init()
	{
	}

	public void Bloom(bool state, float duration)
	{
	}

	public void FlashBloom(float duration)
	{
	}
}
