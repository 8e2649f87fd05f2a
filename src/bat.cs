/*
 * Runs one player's launcher in a networked ball-popping game. It turns the launcher around a
 * centre point from input and fires a coloured ball on click or when a ten-second auto-fire clock
 * runs out. It also clears matched balls and balls no longer connected to the centre. Update works
 * in a fixed order each frame: the deferred connection check, movement and level-clear handling,
 * the clock and iris stages, reloading and firing, one pop from each destroy queue, and then the
 * reachability scan. Maps are parsed into balls named after their prefab, and that name is later
 * parsed as an integer to pick destroy effects and to send balls over RPC. Each side sends its
 * launcher pose and clock through ringShrink, and the server spawns a client's shots when the
 * client asks by RPC.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using System.Threading;
using System.Globalization;

public class bat : MonoBehaviour {
	/// <summary>
	/// Audio players that sfxInit builds at Start; they are hidden in the inspector because they
	/// only exist at runtime.
	/// </summary>
	[HideInInspector] public OneShot_Basic 	ball_fire;
	[HideInInspector] public OneShot_Basic 	ball_load;
	[HideInInspector] public Loop_Basic 	launcher_rotate;
	[HideInInspector] public OneShot_Basic 	launcher_shotClock;
	[HideInInspector] public OneShot_Basic 	launcher_autoFire;
	[HideInInspector] public OneShot_Basic 	launcher_fall;
	[HideInInspector] public Loop_Basic 	launcher_fall_warning;
	[HideInInspector] public OneShot_Overlap generic_pop;

	/// <summary>
	/// Smoothed rotation amount: each frame keeps a tenth of the old value and adds this frame's
	/// rotation, which feeds the rotate-sound check in movementLauncher.
	/// </summary>
	private float lastFrame;

	/// <summary>
	/// Set by checkColors; levelCleared treats false as a cleared level.
	/// </summary>
	private bool ballsLeft;

	/// <summary>
	/// Keyboard rotation in degrees after scaling. It carries over between frames but is multiplied
	/// by deltaTime each frame, so without input it fades out almost at once.
	/// </summary>
	public float horizontal;
	public float horizontal2;

	/// <summary>
	/// Pivot for launcher rotation and the starting point of the connection search.
	/// </summary>
	public GameObject centerPoint;

	/// <summary>
	/// Rotated around the centre on difficulty 3 and kept at the centre's depth during minute
	/// stages.
	/// </summary>
	public GameObject placers;
	
	/// <summary>
	/// Ball prefabs indexed by colour number. Their names must parse as integers, because popped
	/// and synced balls are looked up by name.
	/// </summary>
	public GameObject[] balloonsArray;
	
	/// <summary>
	/// Every ball in play, including shots. Entries become null after Destroy, and destroyLinks
	/// removes one null per frame.
	/// </summary>
	public List<GameObject> balloonlist;
	/// <summary>
	/// Balls loaded from a map; checkUnconnected tests only these against the tree of balls
	/// reachable from the centre.
	/// </summary>
	public List<GameObject> touching_balloonlist;
	
	/// <summary>
	/// Destroy effects indexed by a ball's numeric name.
	/// </summary>
	public GameObject[] destroyFabs;
	
	/// <summary>
	/// Request to rebuild myTree; Update honours it only once 0.05 seconds have passed since
	/// justPopped.
	/// </summary>
	public bool  goCheckConnection;
	
	/// <summary>
	/// Queue of balls cut off from the centre; chainDestroyUnlinked pops one per frame.
	/// </summary>
	public List<GameObject> about2DestroyList;
	
	public GUIText timer;
	
	/// <summary>
	/// Elapsed level time in seconds. It advances only while connected and drives the minute-based
	/// iris stages and the time bonus. On a client it is overwritten by the value received in
	/// ringShrink.
	/// </summary>
	public float tijd;
	
	/// <summary>
	/// Fall targets indexed by fallDownInt; index 4 is also where the launcher is placed when a new
	/// level starts.
	/// </summary>
	public GameObject[] bats;

	// bool array to check which colors are still there to prevent spawning balls with no color in playfield
	public bool[] colorsLeft;

	// array of dummie materials
	public Material[] dummieMaterials;

	/// <summary>
	/// The loaded ball shown on the launcher. Its material shows the next colour, and its local y
	/// doubles as reload state, with exactly 0.7 meaning ready to fire.
	/// </summary>
	public GameObject balloonBlower;
	// cooldown for launching balls
	private float shootDelay;

	// cooldown for the other player's launcher
	private float shootDelayOther;

	// last balloon from launcher for fuctionality.
	private GameObject lastBalloon;
	
	/// <summary>
	/// Position of the last shot shifted 5 units toward negative z, refreshed each frame while that
	/// ball exists.
	/// </summary>
	public Vector3 lastBallonPos;
	public Vector3 lastLauncherPos;
	
	//endscoreShit
	public GameObject pop1X;
	private GameObject ourScoreCounter;
	private float ourScoreCounterInt;
	private score scoreScript;
	public TextMesh gameOverMesh;
	public TextMesh completeMesh;
	public TextMesh proceedMesh;
	/// <summary>
	/// While true, movement and the clock stop, and Update restarts a punch rotation on the
	/// game-over text every frame.
	/// </summary>
	public bool gameOver;
	public bool levelComplete;
	public TextMesh time2ShootMesh;
	
	// hard time
	public float hardTime;
	private float diff;
	
	// network
	bool connectedAsClient;
	/// <summary>
	/// Set together with connectedAsClient by the network callbacks, so at most one of the two is
	/// true. Reloading, the clock and shooting run only when one of them is.
	/// </summary>
	bool connectedAsServer;
	public GameObject myNetworkBat;
	public GameObject otherNetworkBat;
	/// <summary>
	/// Display of the other player's loaded ball. While it exists, clock syncing runs, and the
	/// server spawns that player's shots at its position.
	/// </summary>
	public GameObject otherNetworkBatDummie;
	// floatsender
	private int clockSend;
	
	//iris
	public IrisController[] irisControllers;

	//levels
	public string lvl2load;
	
	// level cleared
	public List<string> mapList;
	/// <summary>
	/// Balls reachable from centerPoint through chains of touching balls, rebuilt from scratch by
	/// checkConnections.
	/// </summary>
	public List<GameObject> myTree;
	public float justPopped;
	
	/// <summary>
	/// Index of the current minute stage, set by clock; fallDown and fallDownBat move toward bats
	/// at this index.
	/// </summary>
	private int fallDownInt;
	/// <summary>
	/// While true, movement and the unconnected scan pause; doneFalling clears it when the
	/// launcher's move finishes.
	/// </summary>
	public bool fallingDown;
	public bool endLevel;
	
	/// <summary>
	/// Frame counter for the difficulty 3 rotation of placers.
	/// </summary>
	private int rt;
	public bool breakOut;
	
	// input
	public configMenu inputManager;
	
	//sens
	private float sensitivity = 2.0f;
	public float turbo = 1.0f;

	/// <summary>
	/// Colour index of the loaded ball. It starts at -1, so a shot fired before getRandomBall has
	/// run matches no colour and spawns nothing.
	/// </summary>
	private int rand = -1;
	
	// the chain of links that get destroyed if the center ball is destroyed
	private List<GameObject> DestroyLinkList = new List<GameObject>();
	
	// ready for the next level time
	private float readyForNextLevel = 5.0f;
	
	// time to auto shoot
	private float timeShoot = 10.0f;
	
	// easy medium hard time?
	public float easyTime = 20.0f;
	public float normalTime = 10.0f;
	
	// niveau
	public int difficulty = 1;
	/// <summary>
	/// Full path of the last custom map, compared against the editor map path so that file can be
	/// deleted after loading.
	/// </summary>
	private string lvl;
	
	//core speed
	public CoreAnimator coreScript;
	
	/// <summary>
	/// Reads the saved sensitivity and forces en-US culture, so float.Parse in map loading reads
	/// dot decimals. It then starts both shot cooldowns at the current time and caches the score
	/// component found by tag.
	/// </summary>
	void Start () {
		if(PlayerPrefs.HasKey ("inputSensitivity")){
			sensitivity = PlayerPrefs.GetInt("inputSensitivity");
		}
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		shootDelay = Time.time;
		shootDelayOther = Time.time;
		ourScoreCounter=GameObject.FindWithTag("scoreCounter");
		scoreScript=ourScoreCounter.GetComponent<score>();
		
		// get ready iris
		irisControllers[0].getReadyIris();

		// Audio components must exist before Update plays any sound.
		sfxInit();
	}

	private void Update () {
		
		// The core animation speed follows the elapsed level time.
		coreScript.relativeSpeed = tijd;
		
		// The rebuild waits until 0.05 seconds after the last pop, so balls destroyed by the pop,
		// which Unity removes only at the end of a frame, are no longer found by OverlapSphere.
		if (justPopped + 0.05f < Time.time) {
			if (goCheckConnection) {
				checkConnections();
				goCheckConnection = false;
			}
		}

		movementLauncher ();
		
		
		// Only difficulty 3 spins the ball field around the centre, with rt counting frames.
		if(difficulty == 3){
			rt++;
			placers.transform.RotateAround(centerPoint.transform.position, -Vector3.forward, rt/200*(Time.deltaTime));
		}
		
		menuShit();

		if(gameOver){
			gameOverMesh.renderer.enabled = true;
			Hashtable args = new Hashtable();
			args.Add("x", 50000);
			args.Add("y", 50000);
			args.Add("z", 50000);
			args.Add("easetype", "bounce");
			args.Add("time", 25000.0f);
			iTween.PunchRotation(gameOverMesh.gameObject,args);
		}
		if(lastBalloon){
			lastBallonPos = new Vector3(lastBalloon.transform.position.x,lastBalloon.transform.position.y,lastBalloon.transform.position.z-5);
			lastLauncherPos = this.transform.position;
		}
		clock();
		// While breakOut is set, reloading and firing stop, but the pops below still run.
		if(!breakOut){
			reloadDummies();
			shootNewBall();
		}
		// Each frame pops at most one linked ball and one unlinked ball, so large clears play out
		// over several frames.
		destroyLinks();
			
		if(about2DestroyList.Count > 0){
			chainDestroyUnlinked();
		}
		
		if(!fallingDown){
			checkUnconnected();
		}
	
	}
	
	/// <summary>
	/// Shakes the main camera for three seconds and queues every earth ball; destroyLinks then pops
	/// them one per frame with scoring and effects.
	/// </summary>
	public void earthquake(){
		Hashtable arguments = new Hashtable();
        arguments.Add("x",0.5f);
        arguments.Add("y",0.7f);
        arguments.Add("z",0.9f);
        arguments.Add("time",3.0f);
        iTween.ShakePosition(Camera.main.gameObject,arguments);

		for (int i=0; i < balloonlist.Count; i++){
			if (balloonlist[i]){
				if (!DestroyLinkList.Contains(balloonlist[i])){
					if (balloonlist[i].tag == "ball-earth"){
						DestroyLinkList.Add (balloonlist[i]);
					}
				}
			}
		}
	}
	/// <summary>
	/// Queues every fire ball for popping, skipping nulls and balls already queued.
	/// </summary>
	public void inferno(){
		for (int i=0; i < balloonlist.Count; i++){
			if (balloonlist[i]){
				if (!DestroyLinkList.Contains(balloonlist[i])){
					if (balloonlist[i].tag == "ball-fire"){
						DestroyLinkList.Add (balloonlist[i]);
					}
				}
			}
		}
	}
	/// <summary>
	/// Queues every water ball for popping, skipping nulls and balls already queued.
	/// </summary>
	public void flood(){
		for (int i=0; i < balloonlist.Count; i++){
			if (balloonlist[i]){
				if (!DestroyLinkList.Contains(balloonlist[i])){
					if (balloonlist[i].tag == "ball-water"){
						DestroyLinkList.Add (balloonlist[i]);
					}
				}
			}
		}
	}
	/// <summary>
	/// Queues every air ball for popping, skipping nulls and balls already queued.
	/// </summary>
	public void lightning(){
		for (int i=0; i < balloonlist.Count; i++){
			if (balloonlist[i]){
				if (!DestroyLinkList.Contains(balloonlist[i])){
					if (balloonlist[i].tag == "ball-air"){
						DestroyLinkList.Add (balloonlist[i]);
					}
				}
			}
		}
	}
	
	// get baloons from playfield
	private void getBalls(){
		// clear balloonlist of nulls
		balloonlist.Clear();
		
			// Rebuilds balloonlist from the scene by tag, which also drops references to destroyed
			// balls; the list ends up grouped by tag from water to black.
			GameObject[] tag_ball_water = GameObject.FindGameObjectsWithTag("ball-water");
			GameObject[] tag_ball_fire = GameObject.FindGameObjectsWithTag("ball-fire");
			GameObject[] tag_ball_gold = GameObject.FindGameObjectsWithTag("ball-gold");
			GameObject[] tag_ball_air = GameObject.FindGameObjectsWithTag("ball-air");
			GameObject[] tag_ball_earth = GameObject.FindGameObjectsWithTag("ball-earth");
			GameObject[] tag_ball_silver = GameObject.FindGameObjectsWithTag("ball-silver");
			GameObject[] tag_ball_copper = GameObject.FindGameObjectsWithTag("ball-copper");
			GameObject[] tag_ball_black = GameObject.FindGameObjectsWithTag("ball-black");
		
		List<GameObject> combined = new List<GameObject>(tag_ball_water.Length +
                        tag_ball_fire.Length +
                        tag_ball_gold.Length +
						tag_ball_air.Length +
						tag_ball_earth.Length +
						tag_ball_silver.Length +
						tag_ball_copper.Length +
						tag_ball_black.Length);
		
		combined.AddRange(tag_ball_water);
		combined.AddRange(tag_ball_fire);
		combined.AddRange(tag_ball_gold);
		combined.AddRange(tag_ball_air);
		combined.AddRange(tag_ball_earth);
		combined.AddRange(tag_ball_silver);
		combined.AddRange(tag_ball_copper);
		combined.AddRange(tag_ball_black);
		
		foreach (GameObject ball in combined){
			balloonlist.Add(ball);
		}
	
	}
	
	// load custom map
	private void loadLevelCustomMap(string _lvl){
		// Map files sit in a maps folder under the data path, and only their first line is read. A
		// missing, unreadable or empty file leaves the level unchanged.
		lvl = Application.dataPath + "//maps/" + _lvl;
		string file = string.Empty;
	    if (File.Exists(lvl)){
	      try{
	        StreamReader sr = new StreamReader(lvl);
	        file = sr.ReadLine();            
	        sr.Close();
	      }
	      catch (Exception e){
	        print("The file could not be read:");
	        print(e.Message);
	      }
	    }
		if(string.IsNullOrEmpty(file)){
			return;
		}
		
		// Fields are separated by '@': field 0 holds the ball list and field 2 the difficulty, so
		// the line needs at least three fields.
		string[] levelSplin = file.Split('@');
		difficulty = int.Parse(levelSplin[2]);
		// Balls are separated by '&', and each is written index#x#y. For example, 0#-1.02#91.51
		// creates balloonsArray[0] at (-1.02, 91.51, 2); empty pieces, such as the one before a
		// leading '&', are skipped.
		string[] worldPoints = levelSplin[0].Split('&');
		foreach(string balsplin in worldPoints){
		//worldpoint = 8#-1.02#90.51
			if(balsplin != string.Empty){
				string[] levelSplinTwo = balsplin.Split('#');
				int ballInt = int.Parse(levelSplinTwo[0]);
				GameObject ball = Instantiate(balloonsArray[ballInt],new Vector3(float.Parse(levelSplinTwo[1]),float.Parse(levelSplinTwo[2]),2f), balloonBlower.transform.rotation) as GameObject;
				// The ball keeps its prefab's name, which later code parses as an integer index.
				ball.name = balloonsArray[ballInt].name;
				balloonlist.Add(ball);
				touching_balloonlist.Add(ball);
				
				// with multiple layers they will never be touching and will get destroyed at first hit - this is a fix
				balloon1 ballScr = ball.GetComponent<balloon1>();
				// Kinematic keeps loaded balls fixed in place, and destroyLinks only pops groups
				// around kinematic balls.
				ball.rigidbody.isKinematic = true;
				ball.rigidbody.drag = 0.00001f;
				ballScr.touch = true;
			}
		}
		// Resetting shootDelay blocks a manual shot for 0.75 seconds after loading.
		shootDelay = Time.time;
		
		// Colours are recounted before the loaded ball is chosen, so only colours present in the
		// map can be drawn.
		checkColors();
		getRandomBall();
		// del map loaded from editor - look for var lvl
		if(lvl == Application.dataPath + "//maps/editor map.elementus"){
			if(File.Exists(lvl)){
				File.Delete(lvl);
			}
		}
	}

	/// <summary>
	/// Builds one of five built-in levels from inline strings in the same index#x#y format as
	/// custom maps, without '@' fields, difficulty or kinematic setup. An unknown name leaves the
	/// string empty: no balls are placed, but the cooldown is still reset and a loaded colour is
	/// still picked.
	/// </summary>
	private void loadLevelMap(string _lvl){
		string lvl01 = "&0#-1.02#91.51&0#-2.77#91.5&0#-1.9#90&1#-1.02#90.50999&1#-2.79#90.5&1#-1.9#92";
		string lvl02 = "&0#-2.77#90.52&0#-2.77#91.5&0#-1.91#89.01001&0#-1.9#93.01001&1#-1.02#91.49999&1#-1.9#92&1#-0.16#90&1#-3.67#92&3#-1.04#89.51999&3#-0.1400003#90.98998&3#-1.03#92.50998&3#-2.78#92.49998&3#-3.66#91.00997&3#-2.8#89.51997&4#-1.9#90.01001&4#-1.02#90.51001&4#-3.65#90.02&4#-0.1400001#92.00001";
		string lvl03 = "&0#-1.9#90&0#-1.89#92.01&0#-1.02#89.51&0#-2.77#92.5&1#-0.1599999#89.00001&1#-2.77#90.51&1#-0.1500002#91.00001&1#-3.65#91.00999&1#-1.02#91.49999&3#-1.90666#93.005&3#-1.88666#88.995&3#-1.02#90.50999&3#-2.77#91.50999&4#-1.016293#88.50371&4#-2.756293#89.51371&4#-0.1562929#90.00371&4#-1.026293#92.51371&4#-3.646292#92.01371";
		string lvl04 = "&2#-1.9#90.01&2#-1.9#92.01&5#-1.02#90.51&5#-2.77#90.51&6#-2.77#91.51&6#-1.02#91.51";
		string lvl05 = "&0#-3.65#92.01&0#-1.9#89.01&2#-1.9#90.01&2#-1.9#92.01&2#-3.65#91.01&3#-2.77#92.51&3#-3.65#90.01&4#-1.02#89.51&5#-1.02#90.51&5#-2.77#90.51&5#-2.77#89.51&6#-2.77#91.51&6#-1.02#91.51";
		
		string file = string.Empty;
		
		switch (_lvl){
		case "lvl01":
			file = lvl01;
		break;
		case "lvl02":
			file = lvl02;
		break;
		case "lvl03":
			file = lvl03;
		break;
		case "lvl04":
			file = lvl04;
		break;
		case "lvl05":
			file = lvl05;
		break;
		}
		
		string[] lvl = file.Split('&');
			
		//allworldpoints
		foreach(string lvlSplin in lvl){
		//worldpoint = 8#-1.02#90.51
			if(lvlSplin != string.Empty){
				string[] lvlSplinTwo = lvlSplin.Split('#');
				int ballInt = int.Parse(lvlSplinTwo[0]);
				GameObject ball = Instantiate(balloonsArray[ballInt],new Vector3(float.Parse(lvlSplinTwo[1]),float.Parse(lvlSplinTwo[2]),2f), balloonBlower.transform.rotation) as GameObject;
				ball.name = balloonsArray[ballInt].name;
				balloonlist.Add(ball);
				touching_balloonlist.Add(ball);
			}
		}
		shootDelay = Time.time;
		
		checkColors();
		getRandomBall();
	}
	
	// reload balloon blower
	private void reloadDummies(){
		// After the 0.75 second cooldown, the loaded ball rises at 25 units per second and snaps
		// to 0.7. From the -2 set on firing, this takes about 2.7 / 25 ≈ 0.11 seconds, and the
		// server's fire check compares against that exact 0.7.
		if(connectedAsClient||connectedAsServer){
			if(Time.time > shootDelay + 0.75f){
				if(balloonBlower.transform.localPosition.y < 0.7f){
					balloonBlower.transform.localPosition = new Vector3(0f,balloonBlower.transform.localPosition.y + 25f*Time.deltaTime,0.1f);
				}
				if(balloonBlower.transform.localPosition.y > 0.7f){
					balloonBlower.transform.localPosition = new Vector3(0f, 0.7f, 0.1f);
				}
				if(!balloonBlower.renderer.enabled){
					balloonBlower.renderer.enabled = true;
				}
			}
		}
		
		// network
		if(otherNetworkBatDummie){
			// The other player's loaded ball reappears 0.75 seconds after their last shot, timed
			// by shootDelayOther, which the shoot RPCs set.
			if(Time.time > shootDelayOther + 0.75f){
				if(!otherNetworkBatDummie.renderer.enabled){
					otherNetworkBatDummie.renderer.enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// F1 toggles cursor visibility.
	/// </summary>
	private void menuShit(){
		if(Input.GetKeyDown ("f1")){
			if(!Screen.showCursor){
				Screen.showCursor = true;
			} else {
				Screen.showCursor = false;
			}
		}
	}

	// movement of launcher
	private void movementLauncher(){
	// All launcher handling, including the level-clear check and the auto-fire clock, is skipped
	// during game over and while falling.
	if(!gameOver){
	if(!fallingDown){
	levelCleared();
	
	if(!breakOut){
		time2Shoot ();
	}
	
	// Input 0 turns left and input 1 turns right; input 3 doubles speed, and input 2 fires in
	// shootNewBall and levelCleared.
	if (inputManager.isInput[0] == true) {
			horizontal = horizontal - 50f;
		}
		
	if (inputManager.isInput[1] == true) {
			horizontal = horizontal + 50f;
	}
	
	if (inputManager.isInput[3] == true) {
		turbo = 2.0f;
	} else {
		turbo = 1.0f;
	}
		
		// controls for mouse rotate when dragging mouse to the left where you rotate directly without moving
		horizontal2 = (Input.GetAxis("MouseLeft")) * 400f;
		
		// restore horizontals speed to normal (deltatime)
		horizontal = horizontal * Time.deltaTime * (sensitivity*turbo);
		horizontal2 = horizontal2 * Time.deltaTime;
		
		// limit deflector movement to maximum movement
		if(horizontal > (sensitivity*turbo)){
			horizontal = (sensitivity*turbo);
		}
		if(horizontal < -(sensitivity*turbo)){
			horizontal = -(sensitivity*turbo);
		}
		
		// The rotate loop plays while the mean of the smoothed previous rotation and this frame's
		// rotation is more than 0.3 degrees in either direction.
		if(Math.Abs((lastFrame+horizontal+horizontal2)/2) > 0.3f){
			launcher_rotate.Play();
		} else {
			launcher_rotate.Stop();
		}
		lastFrame = (lastFrame * 0.1f) + horizontal + horizontal2;
		
		// rotate deflector
		this.transform.RotateAround(centerPoint.transform.position, Vector3.forward, horizontal);
		this.transform.RotateAround(centerPoint.transform.position, Vector3.forward, horizontal2);
		}
		}
	}
	
	// destroy links of balls
	private void destroyLinks(){
	
		// destroy links of more than 2
		for (int i = 0; i < balloonlist.Count; i++){
			// A ball that has come to rest as kinematic and holds two or more entries in
			// destroyList queues itself and each live entry. With two entries, three balls are
			// queued, and Contains skips duplicates.
			GameObject ball1 = balloonlist[i];
		
			// clear list of nulls
			if (!ball1){
				// A destroyed ball is removed and the method returns at once, so one null is
				// cleaned per frame and popping waits for the next frame.
				balloonlist.Remove(ball1);
				return;
			}
		
			balloon1 linkScript = ball1.GetComponent<balloon1>();
			
			if(linkScript.destroyList.Count > 1){
			if(ball1.rigidbody.isKinematic == true){
				foreach (GameObject ball in linkScript.destroyList){
					if(ball){
						if(!DestroyLinkList.Contains(ball)){
							DestroyLinkList.Add (ball);
						}
						if(!DestroyLinkList.Contains(ball1)){
							DestroyLinkList.Add (ball1);
						}
					}
				}
			}
			}
		}
		
		// destroy the linked
		if (DestroyLinkList.Count > 0){
			
			// if ball1 is null
			if (!DestroyLinkList[0]) {
				// A queued ball already destroyed elsewhere is dropped without scoring.
				DestroyLinkList.Remove(DestroyLinkList[0]);
				return;
			}
			
			// Each pop raises the link and chain counters and stamps newScore with the current
			// time.
			scoreScript.newLink++;
			scoreScript.totalChain++;
			scoreScript.newScore = Time.time;
			addToElementalMeters (DestroyLinkList[0].tag);
			// destroy
			GameObject newPopEffect = Instantiate(pop1X, DestroyLinkList[0].transform.position, DestroyLinkList[0].transform.rotation) as GameObject;
			scoreScript.chainList.Add(newPopEffect);
			
			// The destroy effect is picked by parsing the ball's name as an index into
			// destroyFabs.
			Instantiate(destroyFabs[int.Parse(DestroyLinkList[0].name)], DestroyLinkList[0].transform.position, DestroyLinkList[0].transform.rotation);
			generic_pop.Play();
			Destroy(DestroyLinkList[0]);
			DestroyLinkList.Remove(DestroyLinkList[0]);
		}
	}
	
	/// <summary>
	/// Pops the first ball in about2DestroyList on each call. It removes the ball from myTree and
	/// both ball lists, charges its elemental meter, and spawns the destroy effect. Outside
	/// breakOut it also adds chain score and a pop effect; in breakOut it adds a flat 5 points per
	/// ball instead.
	/// </summary>
	private void chainDestroyUnlinked(){
			
		// if ball1 is null
		if (!about2DestroyList[0]) {
			about2DestroyList.Remove(about2DestroyList[0]);
			return;
		}
			
			// destroy alle balloons in list about2DestroyList
			myTree.Remove(about2DestroyList[0]);
			
			//score shit
			addToElementalMeters (about2DestroyList[0].tag);
			
			if(!breakOut){
				scoreScript.totalChain++;
			// destroy
				GameObject newPopEffect = Instantiate(pop1X, about2DestroyList[0].transform.position, about2DestroyList[0].transform.rotation) as GameObject;
				scoreScript.chainList.Add(newPopEffect);
			}
			
			balloonlist.Remove(about2DestroyList[0]);
			touching_balloonlist.Remove(about2DestroyList[0]);
			Instantiate(destroyFabs[int.Parse(about2DestroyList[0].name)], about2DestroyList[0].transform.position, about2DestroyList[0].transform.rotation);
			generic_pop.Play();
			Destroy(about2DestroyList[0]);
			about2DestroyList.Remove(about2DestroyList[0]);
			
			if(breakOut){
				scoreScript.playerScore = scoreScript.playerScore + 5;
			}
	}
	
	private void clock(){
	
		// The infinity level only shows and advances the clock.
		if(Application.loadedLevelName == "lvl-infinity"){
			timer.text = "Time: " + (int)tijd;
			if(connectedAsClient||connectedAsServer){
				tijd = tijd + 1f * Time.deltaTime;
			}
		}
		
		if(Application.loadedLevelName != "lvl-infinity"){
		if(!gameOver){
		if(!levelComplete){
		if (difficulty == 2){
			diff = hardTime;
		}
		if (difficulty == 1){
			diff = normalTime;
		}
		if (difficulty == 0){
			diff = easyTime;
		}
		
		// The warning loop plays in the last seconds of each minute: with tijd at 117.4, (int)tijd
		// % 60 is 57, which is above 55.
		if(((int)tijd % 60) > 55){
			launcher_fall_warning.Play();
		} else {
			launcher_fall_warning.Stop();
		}
		
		timer.text = "Time: " + (int)tijd;
		if(connectedAsClient||connectedAsServer){
			tijd = tijd + 1f * Time.deltaTime;
		}
		// A shot still farther from the centre than the loaded ball is pulled back to the
		// launcher, so it never stays beyond the launcher's radius.
		if(lastBalloon){
			float d1 = Vector3.Distance(lastBalloon.transform.position, centerPoint.transform.position);
			float d2 = Vector3.Distance(balloonBlower.transform.position, centerPoint.transform.position);
			if(d1 > d2){
				lastBalloon.transform.position = balloonBlower.transform.position;
			}
		}
		// clockSend counts sync messages. At 0 it sends the pose, the clock and the full ball list
		// once the other player is present, and in minute k it sends one more sync while clockSend
		// equals k. Losing the other player resets it, so the full sync repeats.
		if(!otherNetworkBatDummie){
			clockSend = 0;
		}
		if(otherNetworkBatDummie){
			if(clockSend == 0){
				networkView.RPC("ringShrink", RPCMode.Others, transform.position, transform.eulerAngles, tijd);
				clockSend++;
				foreach (GameObject ball in balloonlist){
					// send names to get list of balls tags
					int ballInt = int.Parse(ball.name);
					networkView.RPC("getBalloonList", RPCMode.Others, ballInt, ball.transform.position);
				}
			}
		}
		// Minute stages: for tijd 75 only i = 0 matches (60 < 75 < 120), so iris 0 opens, iris 1
		// gets ready and fallDownInt becomes 0. At 130, i = 1 matches and iris 0 is retired. k
		// reaches 5, so irisControllers needs at least six entries.
		for (int i = 0; i < 5; i++){
			int k = i+1;
			if(tijd > k*60 && tijd < k*60+60){
				fallDownInt = i;
				irisControllers[i].openIris();
				irisControllers[k].getReadyIris();
				if(i > 0){
					irisControllers[i-1].doneIris();
				}
				// The ball field is kept at the centre's depth on every frame of a stage.
				placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);
				if(otherNetworkBatDummie){
					if(clockSend == k){
						networkView.RPC("ringShrink", RPCMode.Others, transform.position, transform.eulerAngles, tijd);
						clockSend++;
					}
				}
			}
		}
		}
		}
		}

	}
	
	/// <summary>
	/// Starts a fall: it sets fallingDown and bounces the centre point to the depth of
	/// bats[fallDownInt] over half a second.
	/// </summary>
	private void fallDown(){
	
		fallingDown = true;

		Hashtable args = new Hashtable();
		args.Add("x",centerPoint.transform.position.x);
		args.Add("y",centerPoint.transform.position.y);
		args.Add("z",bats[fallDownInt].transform.position.z);
		args.Add("easetype","bounce");
		args.Add("time", 0.5f);
		iTween.MoveTo(centerPoint.gameObject, args);
	}
	
	/// <summary>
	/// Moves the launcher itself to bats[fallDownInt] and clears fallingDown through doneFalling
	/// when the move finishes.
	/// </summary>
	private void fallDownBat(){
		Hashtable args = new Hashtable();
		args.Add("x",bats[fallDownInt].transform.position.x);
		args.Add("y",bats[fallDownInt].transform.position.y);
		args.Add("z",bats[fallDownInt].transform.position.z);
		args.Add("easetype","bounce");
		args.Add("oncompletetarget",gameObject);
		args.Add("oncomplete","doneFalling");
		args.Add("time", 0.5f);
		iTween.MoveTo(gameObject, args);
		
		launcher_fall.Play();
	}
	
	/// <summary>
	/// iTween calls this by name when the launcher's fall ends, which lets movement and the
	/// unconnected scan resume.
	/// </summary>
	private void doneFalling(){
		fallingDown = false;
	}
	
	
	// update the colorsLeft bools
	private void checkColors(){
		// reset to false in case tags dont exist
		for (int i = 0; i < 8; i++) {
			// Indexes 0 to 7 follow the tag order water, fire, gold, air, earth, silver, copper,
			// black, the same indexes the shot code uses for balloonsArray and dummieMaterials, so
			// colorsLeft needs eight entries.
			colorsLeft[i] = false;
		}
		
		// ballsLeft is only ever set to true in this loop; the check after it is what clears it.
		foreach(GameObject ball1 in balloonlist){
			if (ball1){
				if (ball1.tag == "ball-water"){
					colorsLeft[0] = true;
					ballsLeft = true;
				}
				if (ball1.tag == "ball-fire"){
					colorsLeft[1] = true;
					ballsLeft = true;
				}
				if (ball1.tag == "ball-gold"){
					colorsLeft[2] = true;
					ballsLeft = true;
				}
				if (ball1.tag == "ball-air"){
					colorsLeft[3] = true;
					ballsLeft = true;
				}
				if (ball1.tag == "ball-earth"){
					colorsLeft[4] = true;
					ballsLeft = true;
				}
				if (ball1.tag == "ball-silver"){
					colorsLeft[5] = true;
					ballsLeft = true;
				}
				if (ball1.tag == "ball-copper"){
					colorsLeft[6] = true;
					ballsLeft = true;
				}
				if (ball1.tag == "ball-black"){
					colorsLeft[7] = true;
					ballsLeft = true;
				}
			}
		}
		if(!colorsLeft[0] && !colorsLeft[1] && !colorsLeft[2] && !colorsLeft[3] && !colorsLeft[4] && !colorsLeft[5] && !colorsLeft[6]){
			ballsLeft = false;
		}
	}
	
	/// <summary>
	/// Counts the auto-fire timer down in seconds while connected and playing; shootNewBall resets
	/// it to 10 on every shot.
	/// </summary>
	private void time2Shoot(){
	
		if(connectedAsClient||connectedAsServer){
		if(!gameOver){
		if(!levelComplete){
		
			timeShoot = timeShoot - 1f * Time.deltaTime;
			
			// show only actual seconds in last 5seconds
			int dorT = Mathf.RoundToInt(timeShoot);
			// Only rounded values below 6 are shown, so the display starts at 5 once timeShoot
			// drops under 5.5. A tick plays once per new digit, and the auto-fire sound plays when
			// the digit becomes 0.
			if(dorT < 6){
				if((string.Empty + dorT) != time2ShootMesh.text){
					if(dorT == 0){
						launcher_autoFire.Play();
					} else {
						launcher_shotClock.Play();
					}
				}
				time2ShootMesh.text = string.Empty + dorT;
			} else {
				time2ShootMesh.text = string.Empty;
			}
			
		}
		}
		}
	
	}
	
	// shoot a new ball from cannon
	private void shootNewBall(){
	
		// The server spawns its own shot. It fires on auto-fire, or on a click or input 2 once the
		// 0.75 second cooldown is over and the loaded ball sits at exactly 0.7.
		if(connectedAsServer){
		
		if(!gameOver){
		if(!levelComplete){
		
		if(timeShoot <= 0 || ((Input.GetMouseButtonDown(0)||inputManager.isInput[2] == true) && Time.time > shootDelay + 0.75f && balloonBlower.transform.localPosition.y == 0.7f)){
			// ball spawn delay
			shootDelay = Time.time;
			
			// auto shoot timer
			timeShoot = 10.0f;
		
			// check if colors are left in balloonlist
			checkColors();
			
			ball_fire.Play();
			
			// Only the loop pass equal to rand spawns a ball, so rand -1 or a value above 6 fires
			// nothing. The shot ignores the launcher's collider, the other side is told through
			// serverShot, and the loaded ball drops to -2 for reloadDummies to raise.
			for (int q = 0; q < 7; q++) {
				if (rand == q) {
					ball_load.Play();
					GameObject ball = Instantiate(balloonsArray[q], balloonBlower.transform.position, balloonBlower.transform.rotation) as GameObject;
					ball.name = balloonsArray[q].name;
					balloonlist.Add(ball);
					lastBalloon = ball;
					
					balloonBlower.renderer.enabled = false;
				
					Physics.IgnoreCollision(ball.collider, this.collider);
					networkView.RPC("serverShot", RPCMode.Others, q);
					balloonBlower.transform.localPosition = new Vector3(0f, -2f, 0.1f);
				}
			}
			// get new random color ball for ball blower
			getRandomBall();
		}
		}
		}
		}
		
		// client shoot
		if(connectedAsClient){
		if(!gameOver){
		if(!levelComplete){
		
		// A client has no reload-height check and spawns nothing itself; it sends shootBall with
		// the colour so the server creates the ball at this player's launcher display.
		if(timeShoot <= 0 || ((Input.GetMouseButtonDown(0)||inputManager.isInput[2] == true) && Time.time > shootDelay + 0.75f)){
			// ball spawn delay
			shootDelay = Time.time;
			
			// auto shoot timer
			timeShoot = 10.0f;
			
			for (int q = 0; q < 7; q++) {
				if (rand == q) {
					balloonBlower.renderer.enabled = false;
					networkView.RPC("shootBall", RPCMode.Others, q);
				}
			}
			// get list again to prevent launched balls from not touching the targeted ball
			getBalls();
			// check if colors are left in balloonlist and send that to server
			checkColors();
			
			// random color for ball
			getRandomBall();
		}
		}
		}
		}
	}
	
	/// <summary>
	/// iTween calls this when the proceed text lands. Moving readyForNextLevel from its idle value
	/// 5 to 3 starts the countdown in levelCleared and allows proceeding.
	/// </summary>
	private void countDown(){
		readyForNextLevel = 3;
	}

	/// <summary>
	/// Runs every frame on the server outside the infinity level. Once ballsLeft is false, it shows
	/// the complete texts once and counts down after they land. On a click, input 2 or the end of
	/// the countdown, it clears the field, awards the time bonus and loads the next map from
	/// mapList.
	/// </summary>
	private void levelCleared(){
		if(Application.loadedLevelName != "lvl-infinity"){
		checkColors();
		// goto next level when all other balls are destroyed
		if(!ballsLeft){
		if(connectedAsServer){
				
			// 5 means idle and countDown sets 3, so the number shown goes 3, 2, 1, 0, and counting
			// stops once the value drops to 0 or below.
			if(readyForNextLevel < 5 && readyForNextLevel > 0){
				readyForNextLevel = readyForNextLevel - 1f * Time.deltaTime;
				proceedMesh.text = "Get ready for next level in " + Mathf.RoundToInt(readyForNextLevel);
			}
			
			if(!levelComplete){
				levelComplete = true;
				
				 // positions for texts
				completeMesh.transform.position = new Vector3 (completeMesh.transform.position.x, completeMesh.transform.position.y, 200f);
				proceedMesh.transform.position = new Vector3 (proceedMesh.transform.position.x, proceedMesh.transform.position.y, 200f);
				
				//renders
				completeMesh.renderer.enabled = true;
				proceedMesh.renderer.enabled = true;
				
				// animations
				Hashtable args = new Hashtable();
				// Both texts start at z 200 and bounce to z 2 over one second; only the second
				// tween calls countDown when it finishes.
				args.Add("x",completeMesh.transform.position.x);
				args.Add("y",completeMesh.transform.position.y);
				args.Add("z",2);
				args.Add("easetype","bounce");
				args.Add("time", 1f);
				iTween.MoveTo(completeMesh.gameObject, args);
				
				Hashtable argsTTT = new Hashtable();
				argsTTT.Add("x",proceedMesh.transform.position.x);
				argsTTT.Add("y",proceedMesh.transform.position.y);
				argsTTT.Add("z",2);
				argsTTT.Add("easetype","bounce");
				argsTTT.Add("time", 1f);
				argsTTT.Add("oncompletetarget",gameObject);
				argsTTT.Add("oncomplete","countDown");
				iTween.MoveTo(proceedMesh.gameObject, argsTTT);
				
				// reset floatSender
				clockSend = 0;
				
				// reset iris
				fallDownInt = 0;
				// Every iris is reset and readied for the next level, and fallDownInt returns to
				// the first stage.
				for (int q = 0; q < 5; q++) {
					irisControllers[q].doneIris();
					irisControllers[q].closeIris(0);
					irisControllers[q].f = false;
					irisControllers[q].getReadyIris();
				}
				irisControllers[0].getReadyIris();
			}
			// if human gets ready or time has passed
			if(Input.GetMouseButtonDown(0) || inputManager.isInput[2] == true || readyForNextLevel < 0f){
			// Checking readyForNextLevel != 5 blocks proceeding before countDown has run, so a
			// click during the text animation does nothing.
			if(readyForNextLevel != 5){
			if(connectedAsServer){
				
			if(balloonlist.Count > 0){
				foreach(GameObject ball in balloonlist){
					if (ball){
						Destroy(ball);
					}
				}
				balloonlist.Clear();
			}
			
			// bonus time points for finishing before 100 seconds
			int timePoints = (int)((100f-tijd) * 25f);
			// The bonus is 25 points per second under 100: finishing at tijd 60 gives (100 - 60) ×
			// 25 = 1000, and at 100 seconds or later nothing is added.
			if(timePoints > 0){
				scoreScript.playerScore = scoreScript.playerScore + timePoints;
			}
			
			// reset ready for next level stuff
			readyForNextLevel = 5.0f;
			endLevel = true;
			// The first map entry is the level just finished. After it is removed, the next entry,
			// if any, is loaded and the level state is reset; an empty list leaves the level
			// marked complete and ended.
			if(mapList.Count > 0){
				//delete first item in mapList
				mapList.RemoveAt(0);
			}
			if(mapList.Count > 0){
				loadLevelCustomMap(mapList[0]);
				checkConnections();
					
				//messages gone!
				completeMesh.renderer.enabled = false;
				proceedMesh.renderer.enabled = false;
				
				//set clock 0
				tijd = 0;
				
				// magic
				levelComplete = false;
				endLevel = false;
				fallingDown = false;
				
				// reset to start pos
				transform.position = bats[4].transform.position;
				centerPoint.transform.position = new Vector3(centerPoint.transform.position.x, centerPoint.transform.position.y, 2f);
				placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);
				
				// Iris 0 stays ready while the other irises are retired.
				for (int q = 1; q < 5; q++) {
					irisControllers[q].doneIris();
				}
			}
			}
			}
			}
			// end of clicked
		}
		}
		}
		// end level cleared start next level
	}
	
	// DestroyLinkList if not connected to center ball
	private void checkUnconnected(){
		// For each map ball not in myTree, the tree is rebuilt and the ball is queued for removal
		// only if it is still unreachable; destroyed entries are removed from the list.
		for (int i=0; i < touching_balloonlist.Count; i++){
			if (touching_balloonlist[i]){
				if (!myTree.Contains(touching_balloonlist[i])){
					checkConnections();
					if (!myTree.Contains(touching_balloonlist[i])){
						if(!fallingDown){
							if(!about2DestroyList.Contains(touching_balloonlist[i])){
								about2DestroyList.Add (touching_balloonlist[i]);
							}
						}
					}
				}
			}
			if (!touching_balloonlist[i]){
				touching_balloonlist.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// Adds one to the water, fire, air or earth meter for each popped ball of that tag; gold,
	/// silver, copper and black balls and unknown tags change nothing.
	/// </summary>
	public void addToElementalMeters (string bal_tag){
	
			if (bal_tag == "ball-water"){
				scoreScript.waterMeter++;
			} 
			if (bal_tag == "ball-fire") {
				scoreScript.fireMeter++;
			}
			if (bal_tag == "ball-gold") {
			}
			if (bal_tag == "ball-silver") {
			}
			
			if (bal_tag == "ball-copper") {
			}
			if (bal_tag == "ball-air") {
				scoreScript.airMeter++;
			}
			if (bal_tag == "ball-earth") {
				scoreScript.earthMeter++;
			}
			if (bal_tag == "ball-black") {
			}
	}
	
	/// <summary>
	/// Chooses the colour of the next loaded ball, stores it in rand, shows it on balloonBlower and
	/// sends it to the other side with remoteRand.
	/// </summary>
	public void getRandomBall(){
	if(connectedAsClient||connectedAsServer)
	{
		if(Application.loadedLevelName != "lvl-infinity")
		{
		// get a random ball from the list to shoot of balls still active
		bool anyColorLeft = false;
		// Draws are retried until they hit a present colour among indexes 0 to 6, and draws above
		// 6, which happen when balloonsArray is longer, are rejected as well. With no colour
		// present, rand keeps its previous value.
		for (int c = 0; c < 7; c++) {
			if (colorsLeft[c]) {
				anyColorLeft = true;
			}
		}
		while(anyColorLeft){
			rand = UnityEngine.Random.Range(0, balloonsArray.Length);
			if(!colorsLeft[0] && rand == 0){
				continue;
			}
			if(!colorsLeft[1] && rand == 1){
				continue;
			}
			if(!colorsLeft[2] && rand == 2){
				continue;
			}
			if(!colorsLeft[3] && rand == 3){
				continue;
			}
			if(!colorsLeft[4] && rand == 4){
				continue;
			}
			if(!colorsLeft[5] && rand == 5){
				continue;
			}
			if(!colorsLeft[6] && rand == 6){
				continue;
			}
			if(rand > 6){
				continue;
			}
			for (int q = 0; q < 7; q++) {
				if (rand == q) {
					if(colorsLeft[q]){
						balloonBlower.renderer.material = dummieMaterials[q];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
				}
			}
			checkColors();
		break;
		}
		}
	}
		// The infinity level draws once from 0 to 6 whatever colours remain; the loop exits after
		// one pass.
		if(Application.loadedLevelName == "lvl-infinity"){
		while(true){
		rand = UnityEngine.Random.Range(0, 7);
				if(rand == 0){
						balloonBlower.renderer.material = dummieMaterials[0];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
				if(rand == 1){
						balloonBlower.renderer.material = dummieMaterials[1];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
				if(rand == 2){
						balloonBlower.renderer.material = dummieMaterials[2];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
				if(rand == 3){
						balloonBlower.renderer.material = dummieMaterials[3];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
				if(rand == 4){
						balloonBlower.renderer.material = dummieMaterials[4];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
				if(rand == 5){
						balloonBlower.renderer.material = dummieMaterials[5];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
				if(rand == 6){
						balloonBlower.renderer.material = dummieMaterials[6];
						networkView.RPC("remoteRand", RPCMode.Others, rand);
					}
		break;
		}
		}
	}

	// connections check on the center ball
	public void checkConnections () {
		
		// clear the tree of connections
		myTree.Clear();
		
		// Breadth-first search from the centre: ball-tagged colliders within 0.54 units of the
		// centre seed the tree. Each tree entry in turn then adds ball-tagged neighbours within
		// 0.54 that are not yet in the tree. The for loop reaches new entries because it rereads
		// myTree.Count, and the launcher itself is excluded.
		Collider[] childBalls = Physics.OverlapSphere(centerPoint.transform.position, 0.54f);
			
		foreach (Collider myKids in childBalls) {
			if (!myTree.Contains(myKids.gameObject)) {
				if (myKids.gameObject.tag == "ball-water" || myKids.gameObject.tag == "ball-fire" || myKids.gameObject.tag == "ball-gold" || myKids.gameObject.tag == "ball-air" || myKids.gameObject.tag == "ball-earth" || myKids.gameObject.tag == "ball-silver" || myKids.gameObject.tag == "ball-copper" || myKids.gameObject.tag == "ball-black") {
					if (myKids.gameObject != gameObject) {
						myTree.Add (myKids.gameObject);
					}
				}
			}
		}
		
		// cycle through tree to find more children
		for (int n = 0; n < myTree.Count; n++) {
			Collider[] childBallsEVO = Physics.OverlapSphere(myTree[n].transform.position, 0.54f);
			
			foreach (Collider myKidsEVO in childBallsEVO) {
				if (!myTree.Contains(myKidsEVO.gameObject)) {
					if (myKidsEVO.gameObject.tag == "ball-water" || myKidsEVO.gameObject.tag == "ball-fire" || myKidsEVO.gameObject.tag == "ball-gold" || myKidsEVO.gameObject.tag == "ball-air" || myKidsEVO.gameObject.tag == "ball-earth" || myKidsEVO.gameObject.tag == "ball-silver" || myKidsEVO.gameObject.tag == "ball-copper" || myKidsEVO.gameObject.tag == "ball-black") {
						if (myKidsEVO.gameObject != gameObject) {
							myTree.Add (myKidsEVO.gameObject);
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Adds one audio component per launcher and pop sound to this object and sets each one to
	/// ignore distance; the rotate and fall-warning sounds loop, and the others play once.
	/// </summary>
	private void sfxInit(){
		
		ball_fire = gameObject.AddComponent ("OneShot_Basic") as OneShot_Basic;
		ball_fire.Setup (0.6f, "bat", "Audio/fx/launcher/fireBall");
		ball_fire.IgnoreDistance = true;
		
		ball_load = gameObject.AddComponent ("OneShot_Basic") as OneShot_Basic;
		ball_load.Setup (0.4f, "bat", "Audio/fx/launcher/loadBall_v2");
		ball_load.IgnoreDistance = true;
		
		launcher_rotate = gameObject.AddComponent ("Loop_Basic") as Loop_Basic;
		launcher_rotate.Setup (0.3f, "bat", "Audio/fx/launcher/launcherRotate_v7", 0, 0f);
		launcher_rotate.IgnoreDistance = true;
		
		launcher_shotClock = gameObject.AddComponent ("OneShot_Basic") as OneShot_Basic;
		launcher_shotClock.Setup (0.3f, "bat", "Audio/fx/launcher/autofireCountdown");
		launcher_shotClock.IgnoreDistance = true;
		
		launcher_autoFire = gameObject.AddComponent ("OneShot_Basic") as OneShot_Basic;
		launcher_autoFire.Setup (0.5f, "bat", "Audio/fx/launcher/autofire");
		launcher_autoFire.IgnoreDistance = true;
		
		launcher_fall = gameObject.AddComponent ("OneShot_Basic") as OneShot_Basic;
		launcher_fall.Setup (1f, "bat", "Audio/fx/launcher/launcherFalls");
		launcher_fall.IgnoreDistance = true;
		
		launcher_fall_warning = gameObject.AddComponent ("Loop_Basic") as Loop_Basic;
		launcher_fall_warning.Setup (0.5f, "bat", "Audio/fx/launcher/launcherFallWarning", 2, 2f);
		launcher_fall_warning.IgnoreDistance = true;
        
		generic_pop = gameObject.AddComponent ("OneShot_Overlap") as OneShot_Overlap;
		generic_pop.Setup (0.7f, "balls", "Audio/fx/balls/pop_generic_v3", true, 0.3f);// generic ball pop
		generic_pop.IgnoreDistance = true;
	
	}
	
	// server available?
	void OnConnectedToServer() {
		// Unity calls this on a client after it connects.
		connectedAsClient = true;
		connectedAsServer = false;
	}
	
	// server available?
	void OnDisconnectedFromServer() {
		// clean up everything for next server init

		foreach(GameObject ball in balloonlist){
			// Balls are destroyed on disconnect so the next session starts with an empty field.
			if (ball){
				Destroy(ball);
			}
		}
		
		connectedAsClient = false;
		connectedAsServer = false;
	}
	
	// start server
	void OnServerInitialized() {
		connectedAsClient = false;
		connectedAsServer = true;
		// start clock for host
		tijd = 0;
		clockSend = 0;
		
		// A server with no map list loads the single map named by lvl2load; otherwise it loads the
		// first list entry, which levelCleared later removes to advance.
		if(mapList.Count == 0){
			loadLevelCustomMap(lvl2load);
		}
		if(mapList.Count > 0){
			loadLevelCustomMap(mapList[0]);
		}
		// The tree is built at once so freshly loaded balls are not judged unconnected.
		checkConnections();
	}
	
	// send balloonList to other Player
	[RPC]
	void getBalloonList(int ballInt, Vector3 remoteBallPos) {
		// The index arrives over the network, so values outside balloonsArray are ignored.
		if (ballInt < 0 || ballInt >= balloonsArray.Length) {
			return;
		}
		GameObject ball = Instantiate(balloonsArray[ballInt], remoteBallPos, transform.rotation) as GameObject;
		ball.name = balloonsArray[ballInt].name;
		balloonlist.Add(ball);
		// The copy is spawned at the sender's position and excluded from colliding with this
		// launcher.
		Physics.IgnoreCollision(ball.collider, this.collider);
	}
	
	// float sender
	[RPC]
	void ringShrink(Vector3 otherPos, Vector3 otherAngles, float otherTijd) {
		// Applies the other launcher's pose; only a client adopts the sender's clock, so the
		// server's tijd drives both sides.
		otherNetworkBat.transform.position = otherPos;
		otherNetworkBat.transform.eulerAngles = otherAngles;
		
		if(connectedAsClient){
			tijd = otherTijd;
		}
	}
	
	[RPC]
	void remoteRand(int remoteRandom) {
		if (remoteRandom < 0 || remoteRandom >= dummieMaterials.Length) {
			return;
		}
		// Shows the other player's loaded colour; indexes outside dummieMaterials are ignored.
		otherNetworkBatDummie.renderer.material = dummieMaterials[remoteRandom];
	}
	
	
	[RPC]
	void shootBall(int ballnr) {
			if (ballnr < 0 || ballnr >= balloonsArray.Length) {
				return;
			}
			// Runs on the server for a client's shot. The ball spawns at the client's launcher
			// display, which stays hidden until reloadDummies shows it 0.75 seconds later.
			GameObject ball = Instantiate(balloonsArray[ballnr], otherNetworkBatDummie.transform.position, otherNetworkBatDummie.transform.rotation) as GameObject;
			ball.name = balloonsArray[ballnr].name;
			balloonlist.Add(ball);
			
			otherNetworkBatDummie.renderer.enabled = false;

			Physics.IgnoreCollision(ball.collider, this.collider);
			shootDelayOther = Time.time;
	}
	
	[RPC]
	void serverShot(int ballnr) {
			// Hides the server's loaded display and restarts its reload timer; no ball is spawned
			// here.
			otherNetworkBatDummie.renderer.enabled = false;
			shootDelayOther = Time.time;
	}
}
