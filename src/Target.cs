/*
 * On Start, the target builds a "perfect" particle effect parented to itself and shows a random
 * flag when the Flags setting is 1. It also tests whether a point lies inside its scaled circle
 * collider.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Target : MonoBehaviour
{
    public bool IsGold;

    private ParticleSystem _animPerfect;

    public SpriteRenderer Flag;
    // Start is called before the first frame update
    void Start()
    {
        if (_animPerfect == null)
        {
            _animPerfect = Instantiate(GameManager.instance.PerfectAnimPrefab);
            _animPerfect.transform.SetParent(transform);
            _animPerfect.transform.localPosition = new Vector3(0,20f,-10f);
            _animPerfect.transform.localScale = new Vector3(10f, 10f, 10f);
        }

        // Clamps the height so the target never sits below y = 0.85.
        transform.position = new Vector3(transform.position.x, Mathf.Max(0.85f, transform.position.y), transform.position.z);
		if (PlayerPrefs.GetInt("Flags", 0) == 1) {
			Flag.sprite = FlagManager.instance.Flags[UnityEngine.Random.Range(0, FlagManager.instance.Flags.Length)];
		} else
		{
			Flag.gameObject.SetActive(false);
		}
    }

    public void ShowAnim()
    {
        _animPerfect.gameObject.SetActive(true);
        _animPerfect.Play();
    }

    public bool IsInCenter(Vector3 position)
    {
        CircleCollider2D col2 = GetComponent<CircleCollider2D>();
        // Finds the circle's centre in world space, with the offset scaled by the target's local
        // scale; the 2D distance below ignores z.
        Vector3 colliderWorldPos = new Vector3(col2.transform.position.x  +  col2.offset.x * transform.localScale.x, col2.transform.position.y + (col2.offset.y  *transform.localScale.y), col2.transform.position.z);
        // The radius scales by x only, so with scale 2 and radius 0.5, points within 1 unit count
        // as centred.
        if (Vector2.Distance(position,colliderWorldPos) < col2.radius * transform.localScale.x)
        {
            return true;
        }
        return false;

    }
}
