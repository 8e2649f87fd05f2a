using UnityEngine;

public class ZumaBalls : MonoBehaviour {
	private LayerMask layerMask;

    public float lauchedBallSpeed = 600.0f; //speed at which the marbles roll out of the frog

    private void Start () {
        layerMask = 1 << 8; //makes the marbles hit by default
    }
	
	private void FixedUpdate () {
        rigidbody.AddRelativeForce(Vector3.up * (lauchedBallSpeed * Time.deltaTime));
        transform.position = new Vector3(transform.position.x, transform.position.y, 2);
	}
}
