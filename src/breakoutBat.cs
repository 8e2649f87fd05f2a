/*
 * Runs one player's launcher in a networked ball-popping game. It lays out balls from a map,
 * rotates the launcher around a center point and fires the next colored ball on input or when a
 * shot timer expires. Each frame Update runs the clock (peer sync and per-minute iris stages),
 * then movement with the level-cleared check, then shooting. It then removes linked groups from
 * each ball's balloon1 list and balls cut off from the center. The server spawns balls and informs
 * the peer by RPC, while a client asks the server to shoot; balloonlist and the colorsLeft flags
 * from checkColors drive getRandomBall's next color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class breakoutBat : MonoBehaviour {
	/// <summary>
	/// Index of the next ball type, matching balloonsArray and dummieMaterials; it is -1 until
	/// getRandomBall first picks, and while it is outside 0–6 shootNewBall spawns nothing.
	/// </summary>
	private int rand = -1;
	public List<GameObject> balloonlist = new List<GameObject>();
	/// <summary>
	/// Balls placed by a map load; checkUnconnected tests only this list against the tree reachable
	/// from centerPoint.
	/// </summary>
	public List<GameObject> touching_balloonlist = new List<GameObject>();
	/// <summary>
	/// Set by checkColors; it is true only while a ball of one of the first seven colors remains,
	/// so a board holding only black balls counts as cleared.
	/// </summary>
	private bool ballsLeft;
	/// <summary>
	/// Level-transition countdown with 5 as its idle value. The proceed tween's oncomplete calls
	/// countDown, which sets 3; levelCleared then counts down and advances once the value drops
	/// below 0.
	/// </summary>
	private float readyForNextLevel = 5.0f;
    /// <summary>
    /// Seconds until an automatic shot; time2Shoot decrements it, and shootNewBall fires when it
    /// reaches 0 and then resets it to 10.
    /// </summary>
    private float timeShoot = 10.0f;
    public float easyTime = 20.0f;
    public float normalTime = 10.0f;
    public int difficulty = 1;
    /// <summary>
    /// Queue of map file names; index 0 is the current level and is removed when that level is
    /// cleared, so the next one loads.
    /// </summary>
    public List<string> mapList = new List<string>();
    public float horizontal;
    float horizontal2;
    public GameObject centerPoint;
    public GameObject placers;
    /// <summary>
    /// Ball prefabs indexed by the type number in map strings and by rand; each prefab's name must
    /// parse as an integer, because that number indexes destroyFabs when the ball pops.
    /// </summary>
    public GameObject[] balloonsArray;
    public GameObject[] destroyFabs;
    public bool goCheckConnection;
    /// <summary>
    /// Balls reachable from centerPoint through chains of touching balls, rebuilt by
    /// checkConnections.
    /// </summary>
    public List<GameObject> myTree = new List<GameObject>();
    // GUI
    public GUIText timer;
    /// <summary>
    /// Elapsed level time in seconds; it advances only while connected, and on a client ringShrink
    /// overwrites it with the server's value.
    /// </summary>
    public float tijd;
    public GameObject[] bats;
    /// <summary>
    /// One flag per color in checkColors' order: water, fire, gold, air, earth, silver, copper,
    /// black; needs at least eight entries.
    /// </summary>
    public bool[] colorsLeft;
    public Material[] dummieMaterials;
    public GameObject balloonBlower;
    /// <summary>
    /// Time.time of this launcher's last shot; the next manual shot and the preview reload both
    /// wait 0.75 s after it.
    /// </summary>
    private float shootDelay;
    /// <summary>
    /// Time.time of the peer's last shot, used to re-show the peer's preview 0.75 s later.
    /// </summary>
    private float shootDelayOther;
    /// <summary>
    /// Ball most recently fired by this server-side launcher; clock pulls it back to the launcher
    /// if it travels farther from the center.
    /// </summary>
    private GameObject lastBalloon;
    public Vector3 lastBallonPos;
    public Vector3 lastLauncherPos;
    public GameObject pop1X;

    //GUI SCORE
    private GameObject ourScoreCounter;
    private float ourScoreCounterInt;

    private score scoreScript = null;

    public TextMesh gameOverMesh;
    public TextMesh completeMesh;
    public TextMesh proceedMesh;
    public bool gameOver;
    private bool levelComplete;
    public TextMesh time2ShootMesh;
    public float hardTime;

    float diff = 0.0f;

    private bool connectedAsClient = false;
    private bool connectedAsServer = false;

    public GameObject myNetworkBat;
    public GameObject otherNetworkBat;
    public GameObject otherNetworkBatDummie;

    /// <summary>
    /// Number of syncs sent to the peer. 0 means a full sync (time plus every ball) is due; a value
    /// n means the pose-and-time sync for minute band n is due.
    /// </summary>
    private int clockSend = 0;

    public IrisController[] irisControllers;
    public ParticleRenderer flameThrower;
    public bool flameOn;

    public string lvl2load;
    public float justPopped;

    /// <summary>
    /// Index of the current minute band, set by clock and used by fallDown and fallDownBat to pick
    /// their target in bats.
    /// </summary>
    private int fallDownInt = 0;
    public bool fallingDown = false;

    public bool endLevel = false;

    private string lvl;

    /// <summary>
    /// Runs once: starts both shot cooldowns at the current time, finds the score component and
    /// readies the first iris.
    /// </summary>
    void Start () {
	// Fixes the thread culture so that float.Parse and int.Parse read map coordinates with '.' as
	// the decimal separator whatever the machine's locale.
	System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

        shootDelay = Time.time;
        shootDelayOther = Time.time;

        // Requires a scene object tagged scoreCounter with a score component; later scoring writes
        // through scoreScript.
        ourScoreCounter = GameObject.FindWithTag("scoreCounter");
        scoreScript = ourScoreCounter.GetComponent<score>();

        irisControllers[0].getReadyIris();
    }

	// Update is called once per frame
	void Update () {

		// Difficulty 3 spins the ball holder around the center at a rate that grows over time.
		// rotationTicks is an int, so the integer division steps the rate: ticks 0–199 give 0
		// degrees per second, 200–399 give 1 and 400–599 give 2.
		if (difficulty == 3) {
			rotationTicks++;
			placers.transform.RotateAround(centerPoint.transform.position, -Vector3.forward, (rotationTicks / 200) * Time.deltaTime);
		}
        menuShit();
        // While the game is over, the message mesh is shown and a new punch-rotation tween is
        // started on it every frame.
        if (gameOver) {
            gameOverMesh.renderer.enabled = true;
            Hashtable puncher = new Hashtable();
            puncher.Add("x", 50000);
            puncher.Add("y", 50000);
            puncher.Add("z", 50000);
            puncher.Add("easetype", "bounce");
            puncher.Add("time", 25000.0f);
            iTween.PunchRotation(gameOverMesh.gameObject, puncher);
        }
        // While the last fired ball exists, records its position (shifted 5 units on z) and the
        // launcher's position.
        if (lastBalloon) {
            lastBallonPos = new Vector3(lastBalloon.transform.position.x, lastBalloon.transform.position.y, lastBalloon.transform.position.z - 5);
            lastLauncherPos = this.transform.position;
        }
        if(flameOn)
		{
		}

        // Order matters: the clock syncs and updates stages first, and movement also runs the
        // level-cleared check. The unconnected check is skipped during a fall tween, so balls
        // aren't dropped while the center is moving.
        clock();
        reloadDummies();
        movementLauncher();
        shootNewBall();
        destroyLinks();
        if (!fallingDown) {
            checkUnconnected();
        }
    }

    /// <summary>
    /// Rebuilds balloonlist from every object carrying one of the eight ball tags, grouped by tag
    /// in the order water, fire, gold, air, earth, silver, copper, black. A client uses it after
    /// shooting, because it does not add the ball itself.
    /// </summary>
    private void getBalls()
    {
        balloonlist.Clear();
        GameObject[] waterballs = GameObject.FindGameObjectsWithTag("ball-water");
        GameObject[] fireballs = GameObject.FindGameObjectsWithTag("ball-fire");
        GameObject[] goldballs = GameObject.FindGameObjectsWithTag("ball-gold");
        GameObject[] airballs = GameObject.FindGameObjectsWithTag("ball-air");
        GameObject[] earthballs = GameObject.FindGameObjectsWithTag("ball-earth");
        GameObject[] silverballs = GameObject.FindGameObjectsWithTag("ball-silver");
        GameObject[] copperballs = GameObject.FindGameObjectsWithTag("ball-copper");
        GameObject[] blackballs = GameObject.FindGameObjectsWithTag("ball-black");

        List<GameObject> tempList = new List<GameObject>(waterballs.Length
            + fireballs.Length
            + goldballs.Length
            + airballs.Length
            + earthballs.Length
            + silverballs.Length
            + copperballs.Length
            + blackballs.Length);
        tempList.AddRange(waterballs);
        tempList.AddRange(fireballs);
        tempList.AddRange(goldballs);
        tempList.AddRange(airballs);
        tempList.AddRange(earthballs);
        tempList.AddRange(silverballs);
        tempList.AddRange(copperballs);
        tempList.AddRange(blackballs);

        foreach (GameObject myBall in tempList)
        {
            balloonlist.Add(myBall);
        }
    }

    /// <summary>
    /// Loads the first line of a map file under the data folder. The line splits on '@' and needs
    /// at least three parts: part 0 holds the balls and part 2 the difficulty as an integer. Balls
    /// are '&amp;'-separated 'type#x#y' entries, where type indexes balloonsArray and z is fixed at
    /// 2; '&amp;3#-1.5#90' places a type-3 ball at (-1.5, 90, 2). A missing, unreadable or empty
    /// file makes the method return before it places anything.
    /// </summary>
    private void loadLevelCustomMap(string _lvl)
    {
        lvl = Application.dataPath + "//maps/" + _lvl;

        string _map = string.Empty;

        if (File.Exists(lvl))
        {
            try
            {
                // Only the first line is read; anything after it is ignored.
                StreamReader _read = new StreamReader(lvl);
                _map = _read.ReadLine();
                _read.Close();
            }
            catch (System.Exception ex)
            {
                print("The file could not be read:");
                print(ex.Message);
            }
        }
        // Also reached when the file exists but reading failed, since _map stays empty after the
        // catch.
        if (string.IsNullOrEmpty(_map))
        {
            return;
        }

        string[] _superArray = _map.Split('@');
        // The part between the first and second '@' is not read.
        difficulty = int.Parse(_superArray[2]);
        string[] _stringArray = _superArray[0].Split('&');

        foreach (string _string in _stringArray)
        {
            // Splitting a string that starts with '&' yields an empty first entry, which this test
            // skips.
            if (_string != string.Empty)
            {
                string[] _info = _string.Split('#');
                int _type = int.Parse(_info[0]);

                GameObject myBall =
                    Instantiate(balloonsArray[_type], new Vector3(
                        float.Parse(_info[1]),
                        float.Parse(_info[2]),
                        2),
                    balloonBlower.transform.rotation) as GameObject;

                myBall.name = balloonsArray[_type].name;
                balloonlist.Add(myBall);
                touching_balloonlist.Add(myBall);
                var bScript = myBall.GetComponent<balloon1>();
                // Map-loaded balls start kinematic with touch set; being kinematic matters later,
                // because destroyLinks only pops groups around kinematic balls.
                myBall.rigidbody.isKinematic = true;
                myBall.rigidbody.drag = 0.00001f;
                bScript.touch = true;
            }
        }

        // Restarts the shot cooldown and refreshes the color flags, so getRandomBall only picks
        // colors present on the new board.
        shootDelay = Time.time;

        checkColors();
        getRandomBall();

        // delete custom map
        if (lvl == (Application.dataPath + "//maps/editor map.elementus") && File.Exists(lvl))
        {
            File.Delete(lvl);
        }
    }

    /// <summary>
    /// Builds one of five built-in layouts in the same '&amp;'-separated 'type#x#y' format as map
    /// files. An unrecognised name leaves the string empty, and its single empty entry is skipped,
    /// so no balls appear. Unlike loadLevelCustomMap, these balls keep their prefab physics
    /// settings, and difficulty is left as it is.
    /// </summary>
    private void loadLevelMap(string _lvl)
    {
        string lvlCommand01 = "&0#-1.02#91.51&0#-2.77#91.5&0#-1.9#90&1#-1.02#90.50999&1#-2.79#90.5&1#-1.9#92";
        string lvlCommand02 = "&0#-2.77#90.52&0#-2.77#91.5&0#-1.91#89.01001&0#-1.9#93.01001&1#-1.02#91.49999&1#-1.9#92&1#-0.16#90&1#-3.67#92&3#-1.04#89.51999&3#-0.1400003#90.98998&3#-1.03#92.50998&3#-2.78#92.49998&3#-3.66#91.00997&3#-2.8#89.51997&4#-1.9#90.01001&4#-1.02#90.51001&4#-3.65#90.02&4#-0.1400001#92.00001";
        string lvlCommand03 = "&0#-1.9#90&0#-1.89#92.01&0#-1.02#89.51&0#-2.77#92.5&1#-0.1599999#89.00001&1#-2.77#90.51&1#-0.1500002#91.00001&1#-3.65#91.00999&1#-1.02#91.49999&3#-1.90666#93.005&3#-1.88666#88.995&3#-1.02#90.50999&3#-2.77#91.50999&4#-1.016293#88.50371&4#-2.756293#89.51371&4#-0.1562929#90.00371&4#-1.026293#92.51371&4#-3.646292#92.01371";
        string lvlCommand04 = "&2#-1.9#90.01&2#-1.9#92.01&5#-1.02#90.51&5#-2.77#90.51&6#-2.77#91.51&6#-1.02#91.51";
        string lvlCommand05 = "&0#-3.65#92.01&0#-1.9#89.01&2#-1.9#90.01&2#-1.9#92.01&2#-3.65#91.01&3#-2.77#92.51&3#-3.65#90.01&4#-1.02#89.51&5#-1.02#90.51&5#-2.77#90.51&5#-2.77#89.51&6#-2.77#91.51&6#-1.02#91.51";

        string _map = string.Empty;

        switch (_lvl)
        {
            case "lvl01":
                _map = lvlCommand01;
                break;
            case "lvl02":
                _map = lvlCommand02;
                break;
            case "lvl03":
                _map = lvlCommand03;
                break;
            case "lvl04":
                _map = lvlCommand04;
                break;
            case "lvl05":
                _map = lvlCommand05;
                break;
        }
        
        string[] _stringArray = _map.Split('&');

        foreach (string _string in _stringArray)
        {
            if (_string != string.Empty)
            {
                string[] _info = _string.Split('#');
                int _type = int.Parse(_info[0]);

                GameObject myBall =
                    Instantiate(balloonsArray[_type], new Vector3(
                        float.Parse(_info[1]),
                        float.Parse(_info[2]),
                        2),
                    balloonBlower.transform.rotation) as GameObject;
                myBall.name = balloonsArray[_type].name;
                balloonlist.Add(myBall);
                touching_balloonlist.Add(myBall);
            }
        }

        shootDelay = Time.time;

        checkColors();
        getRandomBall();
    }

    /// <summary>
    /// Re-shows a launcher's preview ball 0.75 s after it fired, after the shooting code has hidden
    /// it. The own preview returns only while connected; the peer's returns whenever that dummy
    /// exists.
    /// </summary>
    private void reloadDummies()
    {
        if (connectedAsClient || connectedAsServer)
        {
            if (Time.time > shootDelay + 0.75f && !balloonBlower.renderer.enabled)
            {
                balloonBlower.renderer.enabled = true;
            }
        }

        if (otherNetworkBatDummie)
        {
            if (Time.time > shootDelayOther + 0.75f && !otherNetworkBatDummie.renderer.enabled)
            {
                otherNetworkBatDummie.renderer.enabled = true;
            }
        }
    }

    /// <summary>
    /// F1 toggles the cursor; the else keeps one press from showing and then hiding it in the same
    /// frame.
    /// </summary>
    private void menuShit()
    { // F1 (show/hide cursor)
        if (Input.GetKeyDown("f1") && !Screen.showCursor)
        {
            Screen.showCursor = true;
        }
        else if (Input.GetKeyDown("f1") && Screen.showCursor)
        {
            Screen.showCursor = false;
        }
    }

    private int rotationTicks;

    /// <summary>
    /// Frozen during game over and fall tweens. Mouse and keyboard axes add up, each scaled into
    /// degrees per second, so a Mouse X value of 0.1 turns the launcher 40 degrees per second
    /// around centerPoint.
    /// </summary>
    private void movementLauncher() {
        if (!gameOver && !fallingDown) {
            // Level clearing and the shot timer are checked here, so both pause while movement is
            // frozen.
            levelCleared();
            time2Shoot();
            horizontal = Input.GetAxis("Mouse X") * 400;
            horizontal2 = Input.GetAxis("Horizontal") * 300;

            transform.RotateAround(centerPoint.transform.position, Vector3.forward, Time.deltaTime * horizontal);
            transform.RotateAround(centerPoint.transform.position, Vector3.forward, Time.deltaTime * horizontal2);
        }
    }

    /// <summary>
    /// Pops linked groups. Each ball's balloon1 destroyList holds the balls it links to. When a
    /// kinematic ball has at least two, the ball, its linked balls and their own linked balls go
    /// into one deduplicated list; a ball linked to A and B, where B links to C, pops four balls.
    /// Each popped ball adds one to newLink and totalChain and spawns a pop effect tracked in
    /// chainList, plus a destroy effect picked by its numeric name.
    /// </summary>
    private void destroyLinks() {
        List<GameObject> destroyList = new List<GameObject>();
        foreach (GameObject myBall in balloonlist) {
            if (myBall) {
                var b1 = myBall.GetComponent<balloon1>();
                if (b1.destroyList.Count > 1 && myBall.rigidbody.isKinematic) {
                    // haal nu alle gekoppelde ballen op deze gekoppelde ballen op en verwijder die
                    foreach (GameObject myChild in b1.destroyList) {
                        if (myChild) {
                            var b2 = myChild.GetComponent<balloon1>();
                            foreach (GameObject myBaby in b2.destroyList) {
                                if (myBaby && !destroyList.Contains(myBaby)) {
                                    destroyList.Add(myBaby);
                                }
                            }
                            if (!destroyList.Contains(myChild)) {
                                destroyList.Add(myChild);
                            }
                            if (!destroyList.Contains(myBall)) {
                                destroyList.Add(myBall);
                            }
                        }
                    }
                }
            }
        }
        if (destroyList.Count > 0) {
            scoreScript.newLink = scoreScript.newLink + destroyList.Count;
            scoreScript.totalChain = scoreScript.totalChain + destroyList.Count;
            for (int i = 0; i < destroyList.Count; i++) {
                // destroy
                Destroy(destroyList[i]);
                scoreScript.newScore = Time.time;
                addToElementalMeters(destroyList[i].tag);
                GameObject popClone = Instantiate(pop1X, destroyList[i].transform.position, destroyList[i].transform.rotation) as GameObject;
                scoreScript.chainList.Add(popClone);
                Instantiate(destroyFabs[int.Parse(destroyList[i].name)], destroyList[i].transform.position, destroyList[i].transform.rotation);
            }
            destroyList.Clear();
        }
    }

    //easytime(20sec) / normaltime(10sec) / hardtime(0sec)
    private void clock() {
        // Shows the elapsed time and advances it while connected. Outside the endless level it
        // also picks the time limit for the difficulty, keeps the last shot ball inside the
        // launcher's radius, sends syncs to the peer and steps the iris stages.
        if (Application.loadedLevelName == "lvl-infinity") {
            timer.text = "Time: " + (int)tijd;
            if (connectedAsClient || connectedAsServer) {
                tijd += 1F * Time.deltaTime;
            }
        }

        if (Application.loadedLevelName != "lvl-infinity" && !gameOver && !levelComplete) {
            if (difficulty == 2) {
                diff = hardTime;
            }
            if (difficulty == 1) {
                diff = normalTime;
            }
            if (difficulty == 0) {
                diff = easyTime;
            }

            timer.text = "Time: " + (int)tijd;
            if (connectedAsClient || connectedAsServer) {
                tijd += 1F * Time.deltaTime;
            }
            if (lastBalloon) {
                float balBall = Vector3.Distance(lastBalloon.transform.position, centerPoint.transform.position);
                float blower = Vector3.Distance(balloonBlower.transform.position, centerPoint.transform.position);

                // A shot ball that ends up farther from the center than the launcher is moved back
                // to the launcher's position.
                if (balBall > blower) {
                    lastBalloon.transform.position = balloonBlower.transform.position;
                }
            }
            // No peer dummy means there is no peer; resetting the counter gives the next peer a
            // full sync.
            if (!otherNetworkBatDummie)
            {
                clockSend = 0;
            }
            // First sync: sends this bat's pose and time, then one getBalloonList call per ball
            // with its numeric name and position, so the peer can rebuild the board.
            if (otherNetworkBatDummie && clockSend == 0) {
                networkView.RPC("ringShrink", RPCMode.Others, transform.position, transform.eulerAngles, tijd);
                clockSend++;
                foreach (GameObject myBall in balloonlist) {
                    int ballInt = int.Parse(myBall.name);
                    networkView.RPC("getBalloonList", RPCMode.Others, ballInt, myBall.transform.position);
                }
            }

            // Each band covers one minute. With tijd at 75, i is 0, so iris 0 opens and iris 1
            // gets ready; at 130, i is 1, so iris 1 opens, iris 2 gets ready and iris 0 is done.
            // Exact multiples of 60 fall in no band. When i is 4 the code reads
            // irisControllers[5], so at least six controllers are needed.
            for (int i = 0; i < 5; i++) {
                int ii = i + 1;
                if (tijd > ii * 60 && tijd < ii * 60 + 60) {
                    //open curtains 
                    fallDownInt = i;
                    irisControllers[i].openIris();
					irisControllers[ii].getReadyIris();
					if (i != 0) {
                        irisControllers[i - 1].doneIris();
                    }
                    placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);
                    // Sends one pose-and-time sync per band, because clockSend equals the band
                    // number only once.
                    if (otherNetworkBatDummie && clockSend == ii) {
                        networkView.RPC("ringShrink", RPCMode.Others, transform.position, transform.eulerAngles, tijd);
                        clockSend++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flags the fall, which freezes movement and the unconnected check. It then starts a
    /// half-second bounce tween that moves the center to the depth of the current band's bat.
    /// </summary>
    private void fallDown() {
        fallingDown = true;

        Hashtable puncher = new Hashtable();
        puncher.Add("x", centerPoint.transform.position.x);
        puncher.Add("y", centerPoint.transform.position.y);
        puncher.Add("z", bats[fallDownInt].transform.position.z);
        puncher.Add("easetype", "bounce");
        puncher.Add("time", 0.5f);

        iTween.MoveTo(centerPoint.gameObject, puncher);
    }

    /// <summary>
    /// Moves the launcher onto the current band's bat; when the tween completes it calls
    /// doneFalling, which clears the fall flag set by fallDown.
    /// </summary>
    private void fallDownBat() {
        Hashtable puncher = new Hashtable();
        puncher.Add("x", bats[fallDownInt].transform.position.x);
        puncher.Add("y", bats[fallDownInt].transform.position.y);
        puncher.Add("z", bats[fallDownInt].transform.position.z);
        puncher.Add("easetype", "bounce");
        puncher.Add("oncompletetarget", gameObject);
        puncher.Add("oncomplete", "doneFalling");
        puncher.Add("time", 0.5f);

        iTween.MoveTo(gameObject, puncher);
    }

    private void doneFalling() {
        fallingDown = false;
    }

    /// <summary>
    /// Clears all eight flags, then sets one per color still on the board, skipping destroyed
    /// entries. The final test forces ballsLeft false when none of the first seven colors remain,
    /// even if black balls do.
    /// </summary>
    private void checkColors() {
        for (int i = 0; i < 8; i++) {
            colorsLeft[i] = false;
        }
        foreach (GameObject myBall in balloonlist) {
            if (myBall) {
                if (myBall.tag == "ball-water") {
                    colorsLeft[0] = true;
                    ballsLeft = true;
                }
                if (myBall.tag == "ball-fire") {
                    colorsLeft[1] = true;
                    ballsLeft = true;
                }
                if (myBall.tag == "ball-gold") {
                    colorsLeft[2] = true;
                    ballsLeft = true;
                }
                if (myBall.tag == "ball-air") {
                    colorsLeft[3] = true;
                    ballsLeft = true;
                }
                if (myBall.tag == "ball-earth") {
                    colorsLeft[4] = true;
                    ballsLeft = true;
                }
                if (myBall.tag == "ball-silver") {
                    colorsLeft[5] = true;
                    ballsLeft = true;
                }
                if (myBall.tag == "ball-copper") {
                    colorsLeft[6] = true;
                    ballsLeft = true;
                }
                if (myBall.tag == "ball-black") {
                    colorsLeft[7] = true;
                    ballsLeft = true;
                }
            }
        }
        if (!colorsLeft[0] && !colorsLeft[1] && !colorsLeft[2] && !colorsLeft[3] && !colorsLeft[4] && !colorsLeft[5] && !colorsLeft[6]) {
            ballsLeft = false;
        }
    }

    /// <summary>
    /// Runs only while connected and playing. The display stays blank until the rounded remaining
    /// time drops below 6: 5.6 rounds to 6 and shows nothing, while 5.4 shows 5.
    /// </summary>
    private void time2Shoot() {
        if (connectedAsClient || connectedAsServer) {
            if (!gameOver && !levelComplete) {
                timeShoot -= 1F * Time.deltaTime;
                if (Mathf.RoundToInt(timeShoot) < 6) {
                    time2ShootMesh.text = "" + (Mathf.RoundToInt(timeShoot));
                }
                else {
                    time2ShootMesh.text = "";
                }
            }
        }
    }

    /// <summary>
    /// Fires when the shot timer runs out, or on click or space once 0.75 s have passed since the
    /// last shot. The server spawns the chosen ball at the launcher, ignores its collision with the
    /// launcher, hides the preview and notifies the peer. A client only asks the server by RPC to
    /// spawn its ball, then rebuilds its list from tags. Both then pick the next color.
    /// </summary>
    private void shootNewBall() {
        if (connectedAsServer && !gameOver && !levelComplete) {
            if (timeShoot <= 0.0f || ((Input.GetMouseButtonDown(0) || Input.GetKeyDown("space")) && Time.time > shootDelay + 0.75f)) {
                shootDelay = Time.time;
                timeShoot = 10.0f;
                // Refreshes the color flags before spawning; only rand values 0–6 create a ball.
                checkColors();
                for(int i = 0; i < 7; i++) {
                    if (rand == i) {
                        GameObject myBall =
                            Instantiate(balloonsArray[i], balloonBlower.transform.position, balloonBlower.transform.rotation) as GameObject;
                        myBall.name = balloonsArray[i].name;
                        balloonlist.Add(myBall);
                        lastBalloon = myBall;
                        balloonBlower.renderer.enabled = false;
                        Physics.IgnoreCollision(myBall.collider, collider);
                        networkView.RPC("serverShot", RPCMode.Others, i);
                    }
                }
                getRandomBall();
            }
        }
        if (connectedAsClient && !gameOver && !levelComplete) {
            if (timeShoot <= 0.0f || ((Input.GetMouseButtonDown(0) || Input.GetKeyDown("space")) && Time.time > shootDelay + 0.75f)) {
                shootDelay = Time.time;
                timeShoot = 10.0f;
                for(int i = 0; i < 7; i++) {
                    if (rand == i) {
                        balloonBlower.renderer.enabled = false;
                        networkView.RPC("shootBall", RPCMode.Others, i);
                    }
                }
                getBalls();
                checkColors();
                getRandomBall();
            }
        }
    }
	
    /// <summary>
    /// Called by the proceed tween's oncomplete; setting 3 moves readyForNextLevel into the range
    /// where levelCleared counts it down.
    /// </summary>
    private void countDown()
    {
        readyForNextLevel = 3;
    }



    /// <summary>
    /// Runs each frame outside the endless level. When no playable colors remain on the server, the
    /// first pass shows the complete and proceed messages, bouncing them from z 200 to 2, and
    /// resets the iris stages. The countdown starts once that tween ends. Click, space or an
    /// expired countdown then clears the board, adds a time bonus and loads the next queued map, if
    /// any.
    /// </summary>
    private void levelCleared() {
        if (Application.loadedLevelName != "lvl-infinity") {
            checkColors();
            if (!ballsLeft && connectedAsServer) {
                if (readyForNextLevel < 5.0f && readyForNextLevel > 0.0f) {
                    readyForNextLevel -= 1F * Time.deltaTime;
                    proceedMesh.text = "Get ready for next level in " + Mathf.RoundToInt(readyForNextLevel);
                }

                if (!levelComplete)
                {
                    levelComplete = true;

                    completeMesh.transform.position = new Vector3(completeMesh.transform.position.x, completeMesh.transform.position.y, 200);
                    proceedMesh.transform.position = new Vector3(proceedMesh.transform.position.x, proceedMesh.transform.position.y, 200);

                    completeMesh.renderer.enabled = true;
                    proceedMesh.renderer.enabled = true;

                    Hashtable puncher = new Hashtable();
                    puncher.Add("x", completeMesh.transform.position.x);
                    puncher.Add("y", completeMesh.transform.position.y);
                    puncher.Add("z", 2);
                    puncher.Add("easetype", "bounce");
                    puncher.Add("time", 1.0f);
                    iTween.MoveTo(completeMesh.gameObject, puncher);

                    Hashtable puncher2 = new Hashtable();
                    puncher2.Add("x", proceedMesh.transform.position.x);
                    puncher2.Add("y", proceedMesh.transform.position.y);
                    puncher2.Add("z", 2);
                    puncher2.Add("easetype", "bounce");
                    puncher2.Add("time", 1.0f);
                    puncher2.Add("oncompletetarget", gameObject);
                    puncher2.Add("oncomplete", "countDown");
                    iTween.MoveTo(proceedMesh.gameObject, puncher2);

                    clockSend = 0;
                    fallDownInt = 0;
                    for (int i = 0; i < 5; i++)
                    {
                        irisControllers[i].doneIris();
                        irisControllers[i].closeIris(0);
                        irisControllers[i].f = false;
                        irisControllers[i].getReadyIris();
                    }
                    irisControllers[0].getReadyIris();
                }

                //naar volgende jaartal of niveau
                if (Input.GetMouseButtonDown(0) || Input.GetKeyDown("space") || readyForNextLevel < 0.0f) {
                    // readyForNextLevel stays 5 until the proceed tween finishes, so input cannot
                    // skip ahead before the countdown begins.
                    if (readyForNextLevel != 5.0f && connectedAsServer)
                    {
                        if (balloonlist.Count > 0)
                        {
                            foreach (GameObject myBall in balloonlist)
                            {
                                if (myBall)
                                {
                                    Destroy(myBall);
                                }
                            }
                            balloonlist.Clear();
                        }

                        // Time bonus of 25 points per second under 100: at tijd 40 it is (100 -
                        // 40) * 25 = 1500, and at 100 or more the result is 0 or less and nothing
                        // is added.
                        int sComp = (int)((100 - tijd) * 25);
                        if (sComp > 0)
                        {
                            scoreScript.playerScore += sComp;
                        }

                        readyForNextLevel = 5.0f;
                        endLevel = true;

                        // Drops the finished map; if none remain, levelComplete and endLevel stay
                        // set and play stops here.
                        if (mapList.Count > 0)
                        {
                            mapList.RemoveAt(0);
                        }

                        if (mapList.Count > 0)
                        {
                            loadLevelCustomMap(mapList[0]);
                            checkConnections();
                            completeMesh.renderer.enabled = false;
                            proceedMesh.renderer.enabled = false;
                            tijd = 0f;
                            levelComplete = false;
                            endLevel = false;
                            fallingDown = false;
                            // Puts the launcher back on the last bat's position, and the center
                            // and ball holder back at depth 2, for the new layout.
                            transform.position = bats[4].transform.position;
                            centerPoint.transform.position = new Vector3(centerPoint.transform.position.x, centerPoint.transform.position.y, 2f);
                            placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);
                            for (int i = 1; i < 5; i++)
                            {
                                irisControllers[i].doneIris();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops map-placed balls that are no longer reachable from centerPoint. For each candidate
    /// missing from the current tree a fresh flood fill runs; if the ball is still missing, it pops
    /// with effects and meters like a linked group and adds one to totalChain. Because Destroy is
    /// deferred, the entry reads as null in later frames and the first test skips it.
    /// </summary>
    private void checkUnconnected() {
        for (int i = 0; i < touching_balloonlist.Count; i++) {
            if (touching_balloonlist[i] && !myTree.Contains(touching_balloonlist[i]))
            {
                checkConnections();
                if (!myTree.Contains(touching_balloonlist[i]) && !fallingDown)
                {
                    Destroy(touching_balloonlist[i]);
                    print("not connected");
                    myTree.Remove(touching_balloonlist[i]);
                    scoreScript.totalChain++;
                    addToElementalMeters(touching_balloonlist[i].tag);
                    GameObject popClone = Instantiate(pop1X, touching_balloonlist[i].transform.position, touching_balloonlist[i].transform.rotation) as GameObject;
                    scoreScript.chainList.Add(popClone);
                    Instantiate(destroyFabs[int.Parse(touching_balloonlist[i].name)], touching_balloonlist[i].transform.position, touching_balloonlist[i].transform.rotation);
                }
            }
        }
    }

    /// <summary>
    /// Counts a popped ball toward its element meter; gold, silver, copper and black change no
    /// meter.
    /// </summary>
    private void addToElementalMeters(string bal_tag) {
        if (bal_tag == "ball-water") { scoreScript.waterMeter++; }
        if (bal_tag == "ball-fire") { scoreScript.fireMeter++; }
        if (bal_tag == "ball-gold") {  }
        if (bal_tag == "ball-silver") {  }
        if (bal_tag == "ball-copper") {  }
        if (bal_tag == "ball-air") { scoreScript.airMeter++;  }
        if (bal_tag == "ball-earth") { scoreScript.earthMeter++; }
        if (bal_tag == "ball-black") {  }
    }

    /// <summary>
    /// Outside the endless level, and only while connected, draws random indices until one names a
    /// color still on the board among the first seven. It then sets the preview material and sends
    /// the index to the peer. If no such color remains the loop never runs and rand keeps its old
    /// value. In the endless level any of the seven colors is picked, connected or not.
    /// </summary>
    public void getRandomBall() {
        if (connectedAsClient || connectedAsServer) {
            if (Application.loadedLevelName != "lvl-infinity")
            {
                // Searches only indices 0–6, so black balls alone don't start the draw.
                bool anyColorLeft = System.Array.IndexOf(colorsLeft, true, 0, 7) >= 0;
                while (anyColorLeft)
                {
                    rand = Random.Range(0, balloonsArray.Length);

                    if (!colorsLeft[0] && rand == 0) { continue; }
                    if (!colorsLeft[1] && rand == 1) { continue; }
                    if (!colorsLeft[2] && rand == 2) { continue; }
                    if (!colorsLeft[3] && rand == 3) { continue; }
                    if (!colorsLeft[4] && rand == 4) { continue; }
                    if (!colorsLeft[5] && rand == 5) { continue; }
                    if (!colorsLeft[6] && rand == 6) { continue; }
                    // The draw spans the whole prefab array, so indices past 6 are rejected and
                    // drawn again.
                    if (rand > 6) { continue; }
                    for (int i = 0; i < 7; i++)
                    {
                        if (rand == i && colorsLeft[i])
                        {
                            balloonBlower.renderer.material = dummieMaterials[i];
                            networkView.RPC("remoteRand", RPCMode.Others, rand);
                        }
                    }


                    checkColors();
                    break;
                }
            }
        }

        if (Application.loadedLevelName == "lvl-infinity")
        {
            while (true)
            {
                rand = Random.Range(0, 7);
                if (rand == 0) { balloonBlower.renderer.material = dummieMaterials[0]; networkView.RPC("remoteRand", RPCMode.Others, rand); }
                if (rand == 1) { balloonBlower.renderer.material = dummieMaterials[1]; networkView.RPC("remoteRand", RPCMode.Others, rand); }
                if (rand == 2) { balloonBlower.renderer.material = dummieMaterials[2]; networkView.RPC("remoteRand", RPCMode.Others, rand); }
                if (rand == 3) { balloonBlower.renderer.material = dummieMaterials[3]; networkView.RPC("remoteRand", RPCMode.Others, rand); }
                if (rand == 4) { balloonBlower.renderer.material = dummieMaterials[4]; networkView.RPC("remoteRand", RPCMode.Others, rand); }
                if (rand == 5) { balloonBlower.renderer.material = dummieMaterials[5]; networkView.RPC("remoteRand", RPCMode.Others, rand); }
                if (rand == 6) { balloonBlower.renderer.material = dummieMaterials[6]; networkView.RPC("remoteRand", RPCMode.Others, rand); }

                break;
            }
        }
    }

    /// <summary>
    /// Flood fill: it starts with ball-tagged colliders within 0.54 of centerPoint, then checks the
    /// same radius around each tree member. The loop reads myTree.Count on each pass, so balls
    /// added during the loop are expanded too, and the Contains test adds each ball only once. The
    /// fill ends when no new neighbor turns up, and the launcher's own object is never included.
    /// </summary>
    public void checkConnections()
    {
        myTree.Clear();
        Collider[] others = Physics.OverlapSphere(centerPoint.transform.position, 0.54f);
        foreach (var item in others)
        {
            if (!myTree.Contains(item.gameObject))
            {
                if (item.gameObject.tag == "ball-water" ||
                    item.gameObject.tag == "ball-fire" ||
                    item.gameObject.tag == "ball-gold" ||
                    item.gameObject.tag == "ball-air" ||
                    item.gameObject.tag == "ball-earth" ||
                    item.gameObject.tag == "ball-silver" ||
                    item.gameObject.tag == "ball-copper" ||
                    item.gameObject.tag == "ball-black")
                {
                    if (item.gameObject != gameObject)
                    {
                        myTree.Add(item.gameObject);
                    }
                }
            }
        }
        for (int i=0; i < myTree.Count; i++)
        {
            
            Collider[] myboys = Physics.OverlapSphere(myTree[i].transform.position, 0.54f);
            foreach (var item in myboys)
            {
                if (!myTree.Contains(item.gameObject))
                {
                    if (item.gameObject.tag == "ball-water" ||
                        item.gameObject.tag == "ball-fire" ||
                        item.gameObject.tag == "ball-gold" ||
                        item.gameObject.tag == "ball-air" ||
                        item.gameObject.tag == "ball-earth" ||
                        item.gameObject.tag == "ball-silver" ||
                        item.gameObject.tag == "ball-copper" ||
                        item.gameObject.tag == "ball-black")
                    {
                        if (item.gameObject != gameObject)
                        {
                            myTree.Add(item.gameObject);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks this instance as a client, so its shots go through the server and ringShrink
    /// overwrites its time.
    /// </summary>
    void OnConnectedToServer() {
        connectedAsClient = true;
        connectedAsServer = false;
    }

    /// <summary>
    /// Destroys every remaining ball and clears both roles, which stops the clock, the shot timer
    /// and shooting.
    /// </summary>
    void OnDisconnectedFromServer() {
        if (balloonlist.Count > 0) {
            foreach (GameObject myBall in balloonlist) {
                if (myBall) {
                    Destroy(myBall);
                }
            }
        }
        connectedAsClient = false;
        connectedAsServer = false;
    }

    /// <summary>
    /// As server, resets the time and sync counter and loads the first map: lvl2load when the queue
    /// is empty, otherwise the queue's head. It then builds the initial tree.
    /// </summary>
    void OnServerInitialized() {
        connectedAsClient = false;
        connectedAsServer = true;
        tijd = 0f;
        clockSend = 0;
        if (mapList.Count == 0)
        {
            loadLevelCustomMap(lvl2load);
        }
        if (mapList.Count > 0)
        {
            loadLevelCustomMap(mapList[0]);
        }
        checkConnections();
        
    }

    /// <summary>
    /// Called by a client that fired: the server spawns the requested ball at the peer's preview,
    /// hides that preview and restarts its reload delay. Out-of-range numbers are ignored.
    /// </summary>
    [RPC]
    void shootBall(int ballnr) {
        if (ballnr < 0 || ballnr >= balloonsArray.Length) {
            return;
        }
        GameObject myBall =
            Instantiate(balloonsArray[ballnr], otherNetworkBatDummie.transform.position, otherNetworkBatDummie.transform.rotation) as GameObject;
        myBall.name = balloonsArray[ballnr].name;
        balloonlist.Add(myBall);
        otherNetworkBatDummie.renderer.enabled = false;
        Physics.IgnoreCollision(myBall.collider, collider);
        shootDelayOther = Time.time;
    }

    /// <summary>
    /// Tells the peer that the server fired. No ball is created here; the server's preview on this
    /// side is hidden and its reload delay restarted.
    /// </summary>
    [RPC]
    void serverShot(int ballnr) {
        otherNetworkBatDummie.renderer.enabled = false;
        shootDelayOther = Time.time;
    }

    /// <summary>
    /// Part of the full sync from clock: creates one ball of the given type at the sent position,
    /// with this bat's rotation and no collision against this launcher. Out-of-range types are
    /// ignored.
    /// </summary>
    [RPC]
    void getBalloonList(int ballInt, Vector3 remoteBallPos) {
        if (ballInt < 0 || ballInt >= balloonsArray.Length) {
            return;
        }
        GameObject blub = Instantiate(balloonsArray[ballInt], remoteBallPos, transform.rotation) as GameObject;
        blub.name = balloonsArray[ballInt].name;
        balloonlist.Add(blub);
        Physics.IgnoreCollision(blub.collider, collider);
    }

    /// <summary>
    /// Places the peer's bat at its sent pose; only a client adopts the sender's time, so both
    /// sides show the server's clock.
    /// </summary>
    [RPC]
    void ringShrink(Vector3 otherPos, Vector3 otherAngles, float otherTijd) {
        otherNetworkBat.transform.position = otherPos;
        otherNetworkBat.transform.eulerAngles = otherAngles;
        if (connectedAsClient) {
            tijd = otherTijd;
        }
    }

    /// <summary>
    /// Shows the peer's next color on its preview ball; indices outside dummieMaterials are
    /// ignored.
    /// </summary>
    [RPC]
    void remoteRand(int remoteRandom) {
        if (remoteRandom < 0 || remoteRandom >= dummieMaterials.Length) {
            return;
        }
        otherNetworkBatDummie.renderer.material = dummieMaterials[remoteRandom];
    }
}
