using UnityEngine;

public class SmoothFollow2 : MonoBehaviour
{
    public Transform target;
	public float distance = 3.0f;
	public float height = 3.0f;
	public float damping = 5.0f;

    void FixedUpdate() {
        if (target == null) return;

        // Forcing the vertical and horizontal damping to be the same to avoid engine position conflicts
        Vector3 targetposition = new Vector3(target.position.x, target.position.y + this.height, target.position.z - this.distance);
        this.transform.position = Vector3.Lerp(this.transform.position, targetposition, Time.deltaTime * this.damping);

    }
}
