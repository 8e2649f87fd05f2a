/*
 * Spins this object around centerPoint about the z axis by the two horizontal values that
 * batscript supplies.
 */
using UnityEngine;

public class batz : MonoBehaviour {
		
		private float horizontal;
		private float horizontal2;
		public GameObject centerPoint;
		public batSingleplay batscript;
		private configMenu inputManager;
	
		// Use this for initialization
		void Start () {
				GameObject inputManagerObj = GameObject.FindWithTag("inputs");
				inputManager = inputManagerObj.GetComponent<configMenu>();
		}
	
		// Update is called once per frame
		void Update () {
				// Rotation stops on game over, while falling, or while time is paused.
				if (!batscript.gameOver && !batscript.fallingDown && Time.timeScale != 0) {
					transform.RotateAround(centerPoint.transform.position, Vector3.forward, batscript.horizontal);
					transform.RotateAround(centerPoint.transform.position, Vector3.forward, batscript.horizontal2);
				}
		}
}
