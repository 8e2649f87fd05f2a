/*
 * Drives a breakout ball around a central core. It waits on a dummy marker until a click or input
 * launches it at the core, and FixedUpdate keeps its speed near ballSpeed at the launcher's depth.
 * Hits score, spawn effects, feed the elemental meters, may drop powerups and step metal balls
 * down a grade. A ball that leaves the orbit is removed, or ends the game if it is the last one.
 */
using UnityEngine;

public class breakoutBall : MonoBehaviour {
	
	public score scoreScript;
	public batSingleplay batScript;
	public float ballSpeed = 5;
	private float speedY;
	public GameObject centerCore;
	public bool playBall;
	public GameObject[] powerups;
	private GameObject launcher;
	private GameObject breakoutDummie;
	public configMenu inputManager;
	
	// Use this for initialization
	void Start () {
		breakoutDummie = GameObject.FindGameObjectWithTag("breakoutDummie");
		centerCore = GameObject.FindGameObjectWithTag("centerGlobe");
		launcher = GameObject.FindGameObjectWithTag("launcher");
		batScript = launcher.GetComponent<batSingleplay>();
		scoreScript = GameObject.FindGameObjectWithTag("scoreCounter").GetComponent<score>();
		inputManager = GameObject.FindGameObjectWithTag("inputs").GetComponent<configMenu>();
		
		// Only the first ball in the list waits to be launched; any ball added later starts moving
		// at once.
		if (batScript.breakout_balls.Count == 1) {
			playBall = false;
		} else {
			playBall = true;
		}
		
		if (playBall) {
			speedY = 0;
			rigidbody.velocity = new Vector3 (0, 0, 0);
			transform.LookAt(centerCore.transform);
			rigidbody.AddRelativeForce(Vector3.forward * 250);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (launcher) {
			if (launcher.transform.localScale.x < 0.719311f) {
				launcher.transform.localScale = new Vector3 (0.719311f, 0.4f, 0.4f);
			}
		}
		
		if (inputManager && breakoutDummie) {
			if (playBall == false) {
				transform.position = GameObject.FindGameObjectWithTag("breakoutDummie").transform.position;
				if (Input.GetMouseButtonDown (0) || inputManager.isInputDown[2]) {
					// Launching is ignored while the menu is still shown.
					if (batScript.ourMenu.turnMenuOff) {
						launcher.transform.localScale = new Vector3 (launcher.transform.localScale.x, launcher.transform.localScale.y, launcher.transform.localScale.z);
					
						playBall = true;
					
						speedY = 0;
						rigidbody.velocity = new Vector3 (0, 0, 0);
						transform.LookAt(centerCore.transform);
						rigidbody.AddRelativeForce(Vector3.forward * 250);
					}
				}
			}
		}
		
		// Once the ball is off-screen, the launcher is looked up again and the speed is reset to
		// its default.
		if (!renderer.isVisible) {
			if (GameObject.FindGameObjectWithTag("launcher")) {
				launcher = GameObject.FindGameObjectWithTag("launcher");
				ballSpeed = 5;
			}
		}
		
		float currentDistance = Vector3.Distance(transform.position, centerCore.transform.position);
		float orbitDistance = Vector3.Distance(launcher.transform.position, centerCore.transform.position);
		
		// Three units past the launcher's orbit in breakout mode the ball is lost: extra balls are
		// deleted, but the last one sets game over and is hidden on the dummy instead.
		if (currentDistance > orbitDistance + 3 && batScript.breakusOutusModus) {
			if (batScript.breakout_balls.Count > 1) {
				batScript.breakout_balls.Remove(gameObject);
				Destroy (gameObject);
			} else if (batScript.breakout_balls.Count == 1) {
				batScript.gameOver = true;
				transform.position = GameObject.FindGameObjectWithTag("breakoutDummie").transform.position;
				transform.renderer.enabled = false;
			}
		}
	}
	
	void FixedUpdate () {
		
		float speedX = rigidbody.velocity.x;
		transform.LookAt(centerCore.transform);
		// Zero marks speedY as unset, so it is seeded from the physics velocity; after that the
		// stored value carries over between steps while speedX is read again each step.
		if (speedY == 0) {
			speedY = rigidbody.velocity.y;
		}
		if (!batScript.levelComplete) {
			
			// With ballSpeed 5, a magnitude of 4.8 only scales up by 1.1 and 5.3 only scales down,
			// while 5.05 meets both tests and is left unchanged.
			if (rigidbody.velocity.magnitude < ballSpeed + 0.1f) {
				speedY *= 1.1f;
				speedX *= 1.1f;
			}
			if (rigidbody.velocity.magnitude > ballSpeed - 0.1f) {
				speedY /= 1.1f;
				speedX /= 1.1f;
			}
		}
		
		if (batScript.levelComplete) {
			speedY = 0;
			speedX = 0;
			rigidbody.velocity = new Vector3(speedX, speedY, 0);
			playBall = false;
			launcher = GameObject.FindGameObjectWithTag("launcher");
			ballSpeed = 5;
		}
		
		if (launcher) {
			// Keeps the ball in the launcher's depth plane and reapplies the adjusted velocity
			// with no z part.
			transform.position = new Vector3(transform.position.x, transform.position.y, launcher.transform.position.z);
			
			rigidbody.velocity = new Vector3(speedX, speedY, 0);
		}
	}
	
	void OnCollisionEnter (Collision collision) {
	
		int powerupRoll = -1;
	
		// Every collision reverses the stored vertical speed.
		speedY = -speedY;

		if (collision.gameObject.tag == "ball-copper" || collision.gameObject.tag == "ball-earth" || collision.gameObject.tag == "ball-water" || collision.gameObject.tag == "ball-fire" || collision.gameObject.tag == "ball-air") {
			// Destroy takes effect at frame end, so the hit object's name and transform can still
			// be read below; its name must parse as an index into destroyFabs.
			Destroy (collision.gameObject);
			scoreScript.playerScore += 50;
			Object.Instantiate(batScript.destroyFabs[int.Parse(collision.gameObject.name)], collision.gameObject.transform.position, collision.gameObject.transform.rotation);
			batScript.addToElementalMeters(collision.gameObject.tag);
			
			powerupRoll = Random.Range(0, 10);
			print(powerupRoll);
		} 
		
		// Metal balls step down one grade per hit: gold becomes silver, and silver becomes copper.
		if (collision.gameObject.tag == "ball-gold") {
			collision.gameObject.tag = "ball-silver";
			collision.gameObject.name = "5";
			collision.transform.Find("Sphere-Metal-Gold").renderer.material = batScript.dummieMaterials[5];
			collision.transform.Find("Sphere-Metal-Gold").name = "Sphere-Metal-Silver";
		}
		
		else if (collision.gameObject.tag == "ball-silver") {
			collision.gameObject.tag = "ball-copper";
			collision.gameObject.name = "6";
			collision.transform.Find("Sphere-Metal-Silver").renderer.material = batScript.dummieMaterials[6];
		}
		
		else if (collision.gameObject.tag == "ball-black") {
			
			// Black balls lose 0.1 alpha per hit; from full opacity that takes about ten hits
			// before they turn gold.
			Color temp = collision.transform.Find("Sphere-Metal-Copper").renderer.material.color;
			temp.a -= 0.1f;
			collision.transform.Find("Sphere-Metal-Copper").renderer.material.color = temp;
			
			if (temp.a <= 0) {
				collision.gameObject.tag = "ball-gold";
				collision.gameObject.name = "2";
				collision.transform.Find("Sphere-Metal-Copper").renderer.material = batScript.dummieMaterials[2];
				collision.transform.Find("Sphere-Metal-Copper").name = "Sphere-Metal-Gold";
			}
		}
		
		// The roll runs from 0 to 9, so five of ten outcomes spawn the matching powerup, which
		// needs powerups to hold at least five entries.
		if (powerupRoll > -1 && powerupRoll < 5) {
			Instantiate(powerups[powerupRoll], collision.transform.position, centerCore.transform.rotation);
		}
	}
}
