using UnityEngine;
using System.Collections;


public class ball_editor : MonoBehaviour {
	
	public GameObject centerPoint;
	public float spring = 50.0f;	
	public float damper = 5.0f;
	public float drag = 10.0f;
	public float angularDrag = 5.0f;
	public float distance = 0.2f;
	public bool touch;
	public bool attachToCenterOfMass;
	SpringJoint springJoint;
	Camera mainCamera;
	public LayerMask layer;
	
	
	void Start(){
		mainCamera = Camera.main;
		centerPoint = GameObject.FindWithTag("centerGlobe");
	}
	
	void Update () {
		if (!touch && rigidbody.mass==1) {		//make sure globule is attracted to centerPoint
				transform.LookAt(centerPoint.transform.position);                                                      //otherwise object is facing wrong way
				rigidbody.AddRelativeForce(Vector3.forward * 10.0f);
		}
		
		if (touch && !(Input.GetMouseButton(3))) {			//holding down the fourth mouse button stops snapping
			snapping();
		}
		transform.position = new Vector3 (transform.position.x, transform.position.y, centerPoint.transform.position.z );		//make sure globule is in plane of center
		
		if (!(Input.GetMouseButton(0))) {
			spherecasting();
		}
		
		if (Input.GetMouseButton(0)){
			if (Input.GetKey(KeyCode.LeftShift)) {		//clone sphere if left shift is held down
				collider.isTrigger = true;
			}
			else collider.isTrigger = false; 	//must be set as trigger to allow instantiation of clone globules
			touch = false;						//wait until mouse releases to enable snapping again
			RaycastHit hit;
			if (!Physics.Raycast (mainCamera.ScreenPointToRay(Input.mousePosition), out hit, 100, layer))
				return;
			
			if (!hit.rigidbody || hit.rigidbody.isKinematic)
				return;
			if (!springJoint)
			{
				GameObject go = new GameObject("Rigidbody dragger");
				Rigidbody newRigidbodyDragger = go.AddComponent("Rigidbody") as Rigidbody;
				springJoint = go.AddComponent("SpringJoint") as SpringJoint;
				newRigidbodyDragger.isKinematic = true;
			}
			springJoint.transform.position = hit.point;
			
			if (attachToCenterOfMass) {
				Vector3 anchor = transform.TransformDirection(hit.rigidbody.centerOfMass) + hit.rigidbody.transform.position;
				anchor = springJoint.transform.InverseTransformPoint(anchor);
				springJoint.anchor = anchor;
			}
			else
			{
				springJoint.anchor = Vector3.zero;
			}
			
			springJoint.spring = spring;
			springJoint.damper = damper;
			springJoint.maxDistance = distance;
			springJoint.connectedBody = hit.rigidbody;
			
			StartCoroutine ("DragObject", hit.distance);
		
		}
	}
	
	void spherecasting () {
		Collider[] hits = Physics.OverlapSphere (transform.position, 0.54f);		
		foreach (Collider hit in hits) {
			if (hit.gameObject.tag=="centerGlobe" || hit.gameObject.tag=="ball-water" || hit.gameObject.tag=="ball-fire" || hit.gameObject.tag=="ball-gold" || 
				hit.gameObject.tag=="ball-air" || hit.gameObject.tag=="ball-earth" || 
				hit.gameObject.tag=="ball-silver" || hit.gameObject.tag=="ball-copper" || hit.gameObject.tag=="ball-black") {
					if (hit.gameObject != gameObject)
				touch = true;	//only allow snapping if ball comes into contact with another object
			}
		}
	}
	
	void snapping () {
		Collider[] hits = Physics.OverlapSphere (transform.position, 0.04f);		
		foreach (Collider hit in hits) {
			if (hit.gameObject.tag=="placer" || hit.gameObject.tag=="innerCircle") {	//placer is basically same as innerCircle - small round thing inside globe
				if (!(Input.GetMouseButton(0))) {										//innerCircle used for nicer snapping so it reached true target...
					transform.position = hit.transform.position;						// and not offset, like placer is
					rigidbody.isKinematic = true;
				}
			}
			if (hit.gameObject.tag=="ball-water" || hit.gameObject.tag=="ball-fire" || hit.gameObject.tag=="ball-gold" || 
				hit.gameObject.tag=="ball-air" || hit.gameObject.tag=="ball-earth" || 
				hit.gameObject.tag=="ball-silver" || hit.gameObject.tag=="ball-copper" || hit.gameObject.tag=="ball-black") {
				if (hit.gameObject != gameObject)								//globules certaintly don't snap into other globules
					Destroy(hit.gameObject);
			}
		}
	}
	
	IEnumerator DragObject (float distance)
	{
		var oldDrag = springJoint.connectedBody.drag;
		var oldAngularDrag = springJoint.connectedBody.angularDrag;
		springJoint.connectedBody.drag = drag;
		springJoint.connectedBody.angularDrag = angularDrag;
		Camera mainCamera = Camera.main;
		while (Input.GetMouseButton (0)) {
			var ray = mainCamera.ScreenPointToRay (Input.mousePosition);
			springJoint.transform.position = ray.GetPoint (distance);
			yield return 0;
		}
		if (springJoint.connectedBody) {
			springJoint.connectedBody.drag = oldDrag;
			springJoint.connectedBody.angularDrag = oldAngularDrag;
			springJoint.connectedBody = null;
		}
	}
}
