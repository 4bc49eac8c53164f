/*
 * Makes an object circle a target for a set time. RotateDuring raises the object by 3 units and
 * sets an end time. Until then, Update keeps it facing the target while sliding it sideways at 10
 * units per second.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{

    public Transform target;
    private float _endRotate;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.time < _endRotate)
        {
            transform.LookAt(target);
            // Sliding right while always facing the target bends the path around it.
            transform.Translate(Vector3.right * Time.deltaTime*10);
        }

    }

    public void RotateDuring(float sec)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y+3, transform.position.z);
        _endRotate = sec + Time.time;
        Debug.Log(_endRotate);
    }
}
