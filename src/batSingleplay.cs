/*
 * Runs one single-player session of a ball-shooting puzzle: each frame, Update handles the
 * tutorial overlay, the pause menu, launcher rotation around centerPoint, shooting, the level
 * clock and the coroutines that pop balls. Every ball on the board is tracked in balloonlist.
 * destroyLinks moves matched groups into DestroyLinkList, and checkUnconnected moves balls no
 * longer reachable from the centre into about2DestroyList; chainDestroyLinked and
 * chainDestroyUnlinked then pop those balls one at a time. Maps are text lines of '&'-separated
 * "index#x#y" records, loaded from mapList[0] by web_loadLevelCustomMap. levelCleared runs a timed
 * score and bonus sequence and then advances mapList. Unlocks and highscores queue AchievementItem
 * entries, which achievementLogic shows one at a time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

public class batSingleplay : MonoBehaviour
{
    /// <summary>
    /// Smoothed rotation amount for the launcher sounds: each frame it becomes lastFrame*0.1 plus
    /// this frame's keyboard and mouse rotation.
    /// </summary>
    float lastFrame = 0;
    public Loop_Basic launcher_rotate;
    public AudioClipCollection_Basic launcher_start;
    
    private AudioController ac;
    /// <summary>
    /// False until Update has created the two launcher sound components and registered them in
    /// ac.sfx; this happens on the first Update frame.
    /// </summary>
    public bool launcherSoundsLoaded = false;
    /// <summary>
    /// Keeps the achievement sound to one play per shown popup; it is cleared when the popup is
    /// removed and when a new map starts.
    /// </summary>
    bool achievementSoundTriggered = false;
    LauncherController lc;
    /// <summary>
    /// Index into ourMenu.rawMaps of the map named by mapList[0]. Below 10 it is shown as round 1,
    /// map index+1; otherwise as round 2, map index-9. For example, 12 becomes "Round 2 - Map 3".
    /// </summary>
    public int currentMapIndex = -1;
    public bool conquestModus;
    public bool infinityModus;
    public bool breakusOutusModus;
    public bool MidnightMadnessModus;
    public float sensitivity = 2;
    public float Msensitivity = 2;
    public float turbo = 1;
	public float infinityTimer = 10;
	/// <summary>
	/// Seconds accumulated in infinity mode; clock pays (int)tijd points each time this passes 5
	/// and then resets it.
	/// </summary>
	private float inf_points = 0;
	public GameObject breakoutBall;
    public GameObject breakoutCol;
    public Light conquestLight;
    public Light MMLight1;
    public Light MMLight2;
    /// <summary>
    /// Breakout balls spawned on map load; they are destroyed and the list is cleared before each
    /// new one is created.
    /// </summary>
    public List<GameObject> breakout_balls = new List<GameObject>();
    public GUIText guiScore;
    public GUIText guiBonus;
    public GUIText guiComplete;
    public GUIText guiGameOver;
    public GUIText guiGetReady;
    public GUIText guiAchievement1;
    public GUIText guiAchievement2;
    public GUITexture guitextureAchievement;
    public GUITexture guiAchievementIcon1;
    public GUITexture guiAchievementIcon2;
    public Texture2D[] achievementIconsArray;
    public Texture2D achievementBezel;
    public Texture2D achievementIcon1;
    public Texture2D achievementIcon2;
    public GUIText guiSettings;
    public GUIText guiResume;
    public GUIText guiExit;
    public GrayscaleEffect fadeToGray;
    bool achievementFade = false;
    /// <summary>
    /// Cached colours whose alpha is faded by hand. col is the score text, col2 the bonus, col3 the
    /// completion and game-over texts, col4 the get-ready prompt, col5 both achievement texts, col6
    /// the achievement bezel, col7 and col8 the icons, and col9 and col10 the tutorial texture and
    /// text.
    /// </summary>
    private Color col;
    private Color col2;
    private Color col3;
    private Color col4;
    private Color col5;
    private Color col6;
    private Color col7;
    private Color col8;
    private Color col9;
    private Color col10;
    public bool exitGame;
    /// <summary>
    /// Bonus being counted into the score during levelCleared: first the time bonus, then the
    /// elemental bonus on a round's last map.
    /// </summary>
    private int bonuspo;
    private float bonusCounter = 0;
    /// <summary>
    /// Queue of popups; only element 0 is drawn, and it is removed once its fade-out ends. The
    /// "press to continue" step waits until this is empty.
    /// </summary>
    private List<AchievementItem> achievementArray = new List<AchievementItem>(5);
    /// <summary>
    /// Set by checkColors; while it is false, escape is ignored, the cursor is unlocked and
    /// levelCleared treats the map as done.
    /// </summary>
    bool ballsLeft;
    /// <summary>
    /// Keyboard rotation for this frame, in degrees after scaling in movementLauncher; horizontal2
    /// holds the mouse rotation.
    /// </summary>
    public float horizontal;
    public float horizontal2;
    /// <summary>
    /// rand is the ball index shown on the miniSphere preview, and rand2 is the index loaded in the
    /// balloonBlower that fires next. -1 means not chosen yet, which makes getRandomBall fill rand2
    /// first.
    /// </summary>
    private int rand = -1;
    private int rand2 = -1;
    public GameObject centerPoint;
    public GameObject placers;
    public GameObject[] balloonsArray;
    /// <summary>
    /// Every ball on the board, including fired ones; entries can become destroyed objects and are
    /// pruned lazily by destroyLinks and checkUnconnected.
    /// </summary>
    public List<GameObject> balloonlist = new List<GameObject>();
    public GameObject[] destroyFabs;
    public bool goCheckConnection;
    /// <summary>
    /// Balls in matched groups waiting to be popped by chainDestroyLinked.
    /// </summary>
    public List<GameObject> DestroyLinkList = new List<GameObject>();
    /// <summary>
    /// Detached balls, and balls queued by the elemental specials, waiting to be popped by
    /// chainDestroyUnlinked.
    /// </summary>
    public List<GameObject> about2DestroyList = new List<GameObject>();
    public GameObject glowie;
    public ParticleEmitter steamLeft;
    public ParticleEmitter steamRight;
    /// <summary>
    /// Time the steam emitters were switched on; Update turns them off one second later.
    /// </summary>
    float steamTimer = 0;
    public LineRenderer aimer;
    public GUIText timer;
    /// <summary>
    /// Countdown from 10 seconds that drives the phases of the level-complete sequence in
    /// levelCleared; it is reset to exactly 10 when the next map begins.
    /// </summary>
    private float readyForNextLevel = 10f;
    /// <summary>
    /// Seconds left before shootNewBall fires automatically; reset to 10 on each shot and on each
    /// map load.
    /// </summary>
    public float timeShoot = 10;
    /// <summary>
    /// Seconds played on the current map. It drives the launcher-fall tiers in clock, the time
    /// bonus and the infinity survival stats.
    /// </summary>
    public float tijd;
    public GameObject[] bats;
    /// <summary>
    /// Presence flags filled by checkColors in tag order: water, fire, gold, air, earth, silver,
    /// copper, black.
    /// </summary>
    public bool[] colorsLeft;
    public Material[] dummieMaterials;
    public GameObject balloonBlower;
    /// <summary>
    /// 0, 1 or 2 while a run is active and -1 otherwise; 2 also makes placers rotate in Update.
    /// </summary>
    public int difficulty = -1;
    public int round = -1;
    float shootDelay;
    float shootDelayOther;
    /// <summary>
    /// Current fall tier set by clock (0 to 4), or -1 before the first tier; used as the bats index
    /// in the falling tweens and, plus 2, as the glyph tier.
    /// </summary>
    private int fallDownInt = -1;
    public GameObject lastBalloon;
    public Vector3 lastBallonPos;
    public Vector3 lastLauncherPos;
    public GameObject pop1X;
    /// <summary>
    /// While this time is in the future, Update forces a connection check every frame.
    /// </summary>
    public float justPopped;
    public GameObject miniSphere;
    public loadMenu ourMenu;
    private GameObject ourScoreCounter;
    private float ourScoreCounterInt;
    public score scoreScript;
    public bool gameOver;
    public bool levelComplete;
    public TextMesh time2ShootMesh;
    /// <summary>
    /// Tier length multiplier: 2 on difficulty 0 and 1 otherwise, so a tier lasts 120 or 60
    /// seconds.
    /// </summary>
    public int diff_multiplyer;
    public IrisController[] irisControllers;
    public GameObject IrisHolder;
    public string lvl2load;
    public List<string> mapList;
    /// <summary>
    /// Balls reachable from centerPoint through chains of touching balls, rebuilt by
    /// checkConnections.
    /// </summary>
    public List<GameObject> myTree;
    /// <summary>
    /// True while the launcher fall tween runs; it blocks launcher movement and unconnected-ball
    /// checks until doneFalling clears it.
    /// </summary>
    public bool fallingDown;
    public bool endLevel;
    /// <summary>
    /// Per-frame rotation step for placers on difficulty 2. It grows by 0.0015 per second, so after
    /// 100 seconds placers turn 0.15 degrees per frame.
    /// </summary>
    private float rt;
    public configMenu inputManager;
    private string lvl;
    public CoreAnimator coreScript;
    /// <summary>
    /// Starting transform of placers, restored when a map loads.
    /// </summary>
    private Vector3 placersRotation;
    private Vector3 placersLocation;
    /// <summary>
    /// Guards that keep at most one chainDestroyUnlinked and one chainDestroyLinked running at a
    /// time.
    /// </summary>
    bool destroyInProgress;
    bool destroyLinkInProgress;
    /// <summary>
    /// Resting height of the balloonBlower; shootNewBall only accepts a manual shot when the blower
    /// is exactly at this height.
    /// </summary>
    public float baloonblowerY;
    private float lastDegree = 0;
    public GUIText name_Round;
    public GUIText name_Map;
    public GUIText name_Diff;
    /// <summary>
    /// Number of maps in a custom round; the shown map number is 1 + customLenght - mapList.Count,
    /// so with 5 maps and 3 left it reads "Map 3".
    /// </summary>
    public int customLenght;
    /// <summary>
    /// Screen scale relative to a 1024x768 layout, used to size the achievement art.
    /// </summary>
    private float widthMultiplyer;
    private float heightMultiplyer;
    private bool achievementBool;
    /// <summary>
    /// Shots fired since the last stat submission; every 10th shot submits 10 and resets it.
    /// </summary>
    private int shootballs = 0;
    /// <summary>
    /// How many 10-minute survival marks have been submitted in the current infinity run.
    /// </summary>
    private int tijdsubmits = 0;
    public GUITexture moveTexure;
    public GUIText moveText;
    public Texture2D h_shootTexure;
    public Texture2D h_moveTexure;
    /// <summary>
    /// Start time of the current tutorial phase; helperBool is false during the movement hint and
    /// true during the shooting hint.
    /// </summary>
    private float helperTimer;
    private bool helperBool;
    // Use this for initialization

    void Start()
    {
        // Cache each overlay's colour, then zero every alpha so all texts and textures start
        // invisible while keeping their RGB.
        col = guiScore.material.color;
        col2 = guiBonus.material.color;
        col3 = guiComplete.material.color;
        col4 = guiGetReady.material.color;
        col5 = guiAchievement1.material.color;
        col6 = guitextureAchievement.color;
        col7 = guiAchievementIcon1.color;
        col8 = guiAchievementIcon2.color;
        col9 = moveTexure.color;
        col10 = moveText.material.color;

        col.a = 0;
        col2.a = 0;
        col3.a = 0;
        col4.a = 0;
        col5.a = 0;
        col6.a = 0;
        col7.a = 0;
        col8.a = 0;
        col9.a = 0;
        col10.a = 0;

        guiScore.material.color = col;
        guiBonus.material.color = col2;
        guiComplete.material.color = col3;
        // The game-over text shares col3 with the completion text, so both fade with the same
        // alpha.
        guiGameOver.material.color = col3;
        guiGetReady.material.color = col4;
        guiAchievement1.material.color = col5;
        guiAchievement2.material.color = col5;
        guitextureAchievement.color = col6;
        guiAchievementIcon1.color = col7;
        guiAchievementIcon2.color = col8;
        moveTexure.color = col9;
        moveText.material.color = col10;

        // Remember where placers starts, so map loads can undo any rotation from difficulty 2.
        placersRotation = placers.transform.eulerAngles;
        placersLocation = placers.transform.position;

        // Saved sensitivities are stored as ints; the float defaults of 2 are kept when no key
        // exists.
        if (PlayerPrefs.HasKey("inputSensitivity"))
        {
            sensitivity = PlayerPrefs.GetInt("inputSensitivity");
        }
        if (PlayerPrefs.HasKey("m_inputSensitivity"))
        {
            Msensitivity = PlayerPrefs.GetInt("m_inputSensitivity");
        }
        // Forces '.' as the decimal separator, so float.Parse reads map coordinates the same way
        // on every system locale.
        System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        // Starting both delays at the current time blocks a shot in the first 0.75 seconds.
        shootDelay = Time.time;
        shootDelayOther = Time.time;

        // The score component must sit on an object tagged "scoreCounter"; without one, the next
        // line fails.
        ourScoreCounter = GameObject.FindWithTag("scoreCounter");
        scoreScript = ourScoreCounter.GetComponent<score>();

        irisControllers[0].getReadyIris();

        // Launcher controller used for the shot-clock blink and reset.
        lc = GameObject.Find("new launcher").GetComponent<LauncherController>();
        ac = AudioController.Instance;
    }
    // Update is called once per frame
    void Update()
    {

        // Steam turned on by a map load stops one second later.
        if (steamTimer + 1.0f < Time.time)
        {
            steamLeft.emit = false;
            steamRight.emit = false;
        }
        helper();
        // On the first conquest map, all gameplay below is skipped during each 5-second tutorial
        // phase, because helper resets helperTimer between the movement and shooting hints, which
        // freezes play for about ten seconds in total.
        if (conquestModus && currentMapIndex == 0)
        {
            if (helperTimer + 5 > Time.time)
            {
                return;
            }
            else
            {
                moveTexure.enabled = false;
                moveText.enabled = false;
            }
        }
        else
        {
            moveTexure.enabled = false;
            moveText.enabled = false;
        }

        // Each 600-second mark up to 3600 submits the survival time once; tijdsubmits records
        // which marks are done and returns to 0 whenever tijd is below 600, as at the start of a
        // new run.
        if (infinityModus)
        {
            if (tijd < 600)
            {
                tijdsubmits = 0;
            }
            if (tijd > 600 && tijdsubmits == 0)
            {
                Kongregate.SubmitStat("stayAliveTime_Infinity", (int)tijd);
                tijdsubmits++;
            }
            if (tijd > 1200 && tijdsubmits == 1)
            {
                Kongregate.SubmitStat("stayAliveTime_Infinity", (int)tijd);
                tijdsubmits++;
            }
            if (tijd > 1800 && tijdsubmits == 2)
            {
                Kongregate.SubmitStat("stayAliveTime_Infinity", (int)tijd);
                tijdsubmits++;
            }
            if (tijd > 2400 && tijdsubmits == 3)
            {
                Kongregate.SubmitStat("stayAliveTime_Infinity", (int)tijd);
                tijdsubmits++;
            }
            if (tijd > 3000 && tijdsubmits == 4)
            {
                Kongregate.SubmitStat("stayAliveTime_Infinity", (int)tijd);
                tijdsubmits++;
            }
            if (tijd > 3600 && tijdsubmits == 5)
            {
                Kongregate.SubmitStat("stayAliveTime_Infinity", (int)tijd);
                tijdsubmits++;
            }

        }

        // While the achievement bezel is visible, rescale the icons and bezel from their 1024x768
        // sizes; at 2048x1536 the 64-pixel icon becomes 128 pixels.
        if (col6.a > 0.0f)
        {
            widthMultiplyer = Screen.width / 1024.0f;
            heightMultiplyer = Screen.height / 768.0f;
            guiAchievementIcon1.pixelInset = new Rect(-32 * widthMultiplyer, -32 * heightMultiplyer, 64 * widthMultiplyer, 64 * heightMultiplyer);
            guiAchievementIcon2.pixelInset = new Rect(-32 * widthMultiplyer, -32 * heightMultiplyer, 64 * widthMultiplyer, 64 * heightMultiplyer);
            guitextureAchievement.pixelInset = new Rect(-320 * widthMultiplyer, -320 * heightMultiplyer, 640 * widthMultiplyer, 640 * heightMultiplyer);
        }

        // Runs every frame while gameOver is set: the picture fades toward grey by 0.09 per second
        // and _gameOver animates the prompt until the player leaves.
        if (gameOver)
        {
            guiSettings.enabled = false;
            guiResume.enabled = false;
            guiExit.enabled = false;
            fadeToGray.enabled = true;
            fadeToGray.rampOffset -= 0.09f * Time.deltaTime;
            ac.handleGameOver();
            _gameOver();
            
        }
        // Normal running play clears every pause visual and resets the grey ramp.
        if (gameOver == false && Time.timeScale == 1)
        {
            ac.gameIsPaused = false;
            fadeToGray.enabled = false;
            fadeToGray.rampOffset = 0;
            guiSettings.enabled = false;
            guiResume.enabled = false;
            guiExit.enabled = false;
        }
        // Escape works only in play with the menu hidden, no game over and balls remaining. If
        // settings are open, it closes them and reloads the sensitivities; otherwise it toggles
        // pause through Time.timeScale.
        if (Input.GetKeyDown("escape") && ourMenu.turnMenuOff == true && gameOver == false && ballsLeft == true)
        {
            if (inputManager.settingsMenuOn == true)
            {
                inputManager.settingsMenuOn = false;
                if (PlayerPrefs.HasKey("inputSensitivity"))
                {
                    sensitivity = PlayerPrefs.GetInt("inputSensitivity");
                }
                if (PlayerPrefs.HasKey("m_inputSensitivity"))
                {
                    Msensitivity = PlayerPrefs.GetInt("m_inputSensitivity");
                }
                ac.currentContext = SoundContext.BUSTAMOVE;
                ac.sfx["loadMenu_startBack"].Play();
                ac.spotMusic["configMenu_bg"].Stop();
                return;
            }
            else if (inputManager.settingsMenuOn == false)
            {
                ac.handlePause();
                if (Time.timeScale == 1)
                {
                    Time.timeScale = 0;
                    fadeToGray.enabled = true;
                    guiSettings.enabled = true;
                    guiResume.enabled = true;
                    guiExit.enabled = true;
                    return;
                }
                else if (Time.timeScale == 0)
                {
                    Time.timeScale = 1;
                    fadeToGray.enabled = false;
                }
            }
        }
        // The cursor is locked only during live play; the next line unlocks it in every other
        // state.
        if (ourMenu.turnMenuOff == true && Time.timeScale == 1 && gameOver == false && ballsLeft == true) Screen.lockCursor = true;
        if (ourMenu.turnMenuOff == false || Time.timeScale == 0 || gameOver == true || ballsLeft == false) Screen.lockCursor = false;

        // The launcher sounds are created once, and any entry already under the same key is
        // removed first, so each key holds this object's components.
        if (!launcherSoundsLoaded)
        {
            launcher_rotate = gameObject.AddComponent<Loop_Basic>();
            launcher_rotate.Setup(0.2f, "bat", "Audio/fx/launcher/launcherRotate_v7", 0, 0.0f, false);
            launcher_rotate.IgnoreDistance = false;
            if (ac.sfx.ContainsKey("launcher_rotate"))
            {
                ac.sfx.Remove("launcher_rotate");
            }
            ac.sfx.Add("launcher_rotate", launcher_rotate);
           
			launcher_start = gameObject.AddComponent<AudioClipCollection_Basic>();
            launcher_start.Setup(0.1f, "bat", "Audio/fx/launcher/startSqueaks", false);
            launcher_start.IgnoreDistance = false;
            if (ac.sfx.ContainsKey("launcher_start"))
            {
                ac.sfx.Remove("launcher_start");
            }
            ac.sfx.Add("launcher_start", launcher_start);

            launcherSoundsLoaded = true;
        }

        // The core's animation speed follows elapsed level time.
        coreScript.relativeSpeed = tijd;

        movementLauncher();
        // On difficulty 2 the placers spin around the centre, faster every second because rt keeps
        // growing.
        if(difficulty == 2 && Time.timeScale != 0)
        {
            rt += 0.0015f * Time.deltaTime;
			placers.transform.RotateAround(centerPoint.transform.position, -Vector3.forward, rt);
        }
        // Keep the last fired ball's position, offset 5 units toward the camera, together with the
        // launcher's position.
        if((lastBalloon))
        {
            lastBallonPos = new Vector3(lastBalloon.transform.position.x, lastBalloon.transform.position.y, lastBalloon.transform.position.z - 5);
            lastLauncherPos = transform.position;
        }
        clock();
        // Breakout mode has no shooting or blower reload.
        if(!breakusOutusModus)
        {
            reloadDummies();
            shootNewBall();
        }
        destroyLinks();
        // Start a pop coroutine only when its list has work and no copy of it is already running.
        if (about2DestroyList.Count > 0 && !destroyInProgress)
        {
            StartCoroutine(chainDestroyUnlinked());
        }
        if (DestroyLinkList.Count > 0 && !destroyLinkInProgress)
        {
            StartCoroutine(chainDestroyLinked());
        }
        // The unconnected check waits for the launcher fall to finish; justPopped keeps re-arming
        // it for a while after a pop, even though checkUnconnected clears the flag.
        if (!fallingDown)
        {
            if (goCheckConnection || justPopped > Time.time)
            {
                goCheckConnection = true;
                checkUnconnected();
            }
        }
        // Board music keeps being requested each frame while the game context is active and not
        // paused.
        if (ac.currentContext == SoundContext.BUSTAMOVE && !ac.gameIsPaused)
        {
            ac.sfx["board_bg"].Play();
        }
    }
    /// <summary>
    /// Four tutorial phases on the first conquest map: the movement hint at full alpha for 3
    /// seconds, then a fade at 0.5 per second until alpha drops below 0, which switches to the
    /// shooting hint and restarts the timer; that hint fades in at 1 per second for 3 seconds and
    /// then fades out.
    /// </summary>
    void helper()
    {
        if (conquestModus && currentMapIndex == 0 && helperTimer + 3 > Time.time && helperBool == false)
        {
            
            col9.a = 1;
            col10.a = 1;
            moveTexure.color = col9;
            moveText.material.color = col10;
            moveText.text = "Move mouse left or right to move the launcher.\nAlternatively you can use the arrow keys.";
            moveTexure.texture = h_moveTexure;
            moveTexure.enabled = true;
            moveText.enabled = true;
        }
        if (conquestModus && currentMapIndex == 0 && helperTimer + 3 < Time.time && helperBool == false)
        {
            col9.a -= 0.5f * Time.deltaTime;
            col10.a -= 0.5f * Time.deltaTime;
            moveTexure.color = col9;
            moveText.material.color = col10;
            moveTexure.texture = h_moveTexure;
            if (col9.a < 0)
            {
                helperBool = true;
                helperTimer = Time.time;
            }
        }
        if (conquestModus && currentMapIndex == 0 && helperTimer + 3 > Time.time && helperBool == true)
        {
            col9.a += 1 * Time.deltaTime;
            col10.a += 1 * Time.deltaTime;
            moveTexure.color = col9;
            moveText.material.color = col10;
            moveText.text = "press left mouse button to shoot balls to the core.\nAlternatively you can use spacebar.";
            moveTexure.texture = h_shootTexure;
        }
        if (conquestModus && currentMapIndex == 0 && helperTimer + 3 < Time.time && helperBool == true)
        {
            col9.a -= 0.5f * Time.deltaTime;
            col10.a -= 0.5f * Time.deltaTime;
            moveTexure.color = col9;
            moveText.material.color = col10;
            moveTexure.texture = h_shootTexure;
        }
    }
    /// <summary>
    /// Called every frame while gameOver is set. The infinity bookkeeping runs on the first such
    /// frame only, because infinityModus is cleared straight after it.
    /// </summary>
    void _gameOver()
    {
        if (infinityModus)
        {
            infinityHighscore(scoreScript.playerScore);
            if (achievementArray.Count > 0)
            {
                achievementLogic(achievementArray[0].strAchievementTitle, achievementArray[0].strAchievementText, achievementArray[0].textureAchievementCategory, achievementArray[0].textureAchievementItem, achievementArray[0].highScore);
            }
        }
        infinityModus = false;
        guiGameOver.enabled = true;
        guiGetReady.enabled = true;
        guiGetReady.text = "TRY AGAIN";
        // The prompt alpha rises 0.05 per second, so a click is accepted after about 10 seconds
        // (0.5) and the exit happens by itself after about 15 seconds (0.75).
        col3.a += 0.5f * Time.deltaTime;
        col4.a += 0.05f * Time.deltaTime;
        guiGameOver.material.color = col3;
        guiGetReady.material.color = col4;

        // Leaving the game-over screen returns to the menu, destroys every remaining ball, empties
        // the map list and marks the run inactive with difficulty and round at -1.
        if (exitGame == true || (col4.a > 0.5f && (Input.GetMouseButtonDown(0) || inputManager.isInputDown[2] || col4.a > 0.75f)))
        {
            Kongregate.SubmitStat("timesDied", 1);
            exitGame = false;
            gameOver = false;
            ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["gameOver"], 10f);
            ac.currentContext = SoundContext.LOADMENU;
            ourMenu.turnMenuOff = false;

            guiGameOver.enabled = false;
            guiGetReady.enabled = false;
            guiSettings.enabled = false;
            guiResume.enabled = false;
            guiExit.enabled = false;
            Time.timeScale = 1;
            if (balloonlist.Count > 0)
            {
                for (int i = 0; i < balloonlist.Count; i++)
                {
                    GameObject destroyBall = balloonlist[i];
                    if (destroyBall)
                    {
                        Destroy(destroyBall);
                    }
                }
                balloonlist.Clear();
            }

            mapList.Clear();
            difficulty = -1;
            round = -1;

        }


        // These resets run every game-over frame: the timer, the level flags, the launcher at
        // bats[4] and the centre and placers back at z = 2.
        tijd = 0;
        levelComplete = false;
        endLevel = false;
        fallingDown = false;
        transform.position = bats[4].transform.position;

        centerPoint.transform.position = new Vector3(centerPoint.transform.position.x, centerPoint.transform.position.y, 2);
        placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);
        // Irises 1 to 4 are marked done; the loop below then fully resets all five, and iris 0 is
        // set ready again last.
        for (int i = 1; i < 5; i++)
        {
            irisControllers[i].doneIris();
        }
        fallDownInt = -1;
        rt = 0;
        timeShoot = 10f;
        for (int i = 0; i < 5; i++)
        {
            irisControllers[i].doneIris();
            irisControllers[i].closeIris(0);
            irisControllers[i].f = false;
            irisControllers[i].getReadyIris();
        }
        irisControllers[0].getReadyIris();
        
    }
    /// <summary>
    /// Earth special: queues every earth ball on the board for the unlinked pop coroutine, skipping
    /// destroyed ones and ones already queued, then plays the earth effect.
    /// </summary>
    public void earthquake()
    {
        for (int i = 0; i < balloonlist.Count; i++)
        {
            if ((balloonlist[i]) && !about2DestroyList.Contains(balloonlist[i]) && balloonlist[i].tag == "ball-earth")
            {
                about2DestroyList.Add(balloonlist[i]);
            }
        }
        ElementusPathController eSp = GameObject.Find("ElementusSpecialWeapon").GetComponent<ElementusPathController>();
        eSp.Earth();
    }
    /// <summary>
    /// Fire special: same queueing as earthquake, but for balls tagged "ball-fire", then plays the
    /// fire effect.
    /// </summary>
    public void inferno()
    {
        for (int i = 0; i < balloonlist.Count; i++)
        {
            if ((balloonlist[i]) && !about2DestroyList.Contains(balloonlist[i]) && balloonlist[i].tag == "ball-fire")
            {
                about2DestroyList.Add(balloonlist[i]);
            }
        }
        ElementusPathController eSp = GameObject.Find("ElementusSpecialWeapon").GetComponent<ElementusPathController>();
        eSp.Fire();
    }
    /// <summary>
    /// Water special: queues every "ball-water" ball for popping and plays the water effect.
    /// </summary>
    public void flood()
    {
        for (int i = 0; i < balloonlist.Count; i++)
        {
            if ((balloonlist[i]) && !about2DestroyList.Contains(balloonlist[i]) && balloonlist[i].tag == "ball-water")
            {
                about2DestroyList.Add(balloonlist[i]);
            }
        }
        ElementusPathController eSp = GameObject.Find("ElementusSpecialWeapon").GetComponent<ElementusPathController>();
        eSp.Water();
    }
    /// <summary>
    /// Air special: queues every "ball-air" ball for popping and plays the air effect.
    /// </summary>
    public void lightning()
    {
        for (int i = 0; i < balloonlist.Count; i++)
        {
            if ((balloonlist[i]) && !about2DestroyList.Contains(balloonlist[i]) && balloonlist[i].tag == "ball-air")
            {
                about2DestroyList.Add(balloonlist[i]);
            }
        }
        ElementusPathController eSp = GameObject.Find("ElementusSpecialWeapon").GetComponent<ElementusPathController>();
        eSp.Air();
    }
    /// <summary>
    /// Rebuilds balloonlist from the scene by searching each of the eight ball tags; the balls end
    /// up grouped by tag in the order searched.
    /// </summary>
    private void getBalls()
    {
        balloonlist.Clear();
        GameObject[] balloonlist1 = GameObject.FindGameObjectsWithTag("ball-water");
        GameObject[] balloonlist2 = GameObject.FindGameObjectsWithTag("ball-fire");
        GameObject[] balloonlist3 = GameObject.FindGameObjectsWithTag("ball-gold");
        GameObject[] balloonlist4 = GameObject.FindGameObjectsWithTag("ball-air");
        GameObject[] balloonlist5 = GameObject.FindGameObjectsWithTag("ball-earth");
        GameObject[] balloonlist6 = GameObject.FindGameObjectsWithTag("ball-silver");
        GameObject[] balloonlist7 = GameObject.FindGameObjectsWithTag("ball-copper");
        GameObject[] balloonlist8 = GameObject.FindGameObjectsWithTag("ball-black");

        List<GameObject> foundBalls =
            new List<GameObject>(balloonlist1.Length + balloonlist2.Length + balloonlist3.Length + balloonlist4.Length + balloonlist5.Length + balloonlist6.Length + balloonlist7.Length + balloonlist8.Length);
        foundBalls.AddRange(balloonlist1);
        foundBalls.AddRange(balloonlist2);
        foundBalls.AddRange(balloonlist3);
        foundBalls.AddRange(balloonlist4);
        foundBalls.AddRange(balloonlist5);
        foundBalls.AddRange(balloonlist6);
        foundBalls.AddRange(balloonlist7);
        foundBalls.AddRange(balloonlist8);

        foreach (GameObject ball in foundBalls)
        {
            balloonlist.Add(ball);
        }
    }
    /// <summary>
    /// Loads a map from a file under the data path's demo folder and resets the launcher tiers
    /// first. If the file is missing or unreadable, lvlstr stays empty and no balls are spawned.
    /// </summary>
    private void loadLevelCustomMap(string _lvl)
    {
        placers.transform.eulerAngles = placersRotation;
        placers.transform.position = placersLocation;
        fallDownInt = -1;
        rt = 0;
        timeShoot = 10f;
        for (int i = 0; i < 5; i++)
        {
            irisControllers[i].doneIris();
            irisControllers[i].closeIris(0);
            irisControllers[i].f = false;
            irisControllers[i].getReadyIris();
        }
        irisControllers[0].getReadyIris();
        
        lvl = Application.dataPath + ("/demo/" + _lvl);
        string lvlstr = string.Empty;
        if (System.IO.File.Exists(lvl))
        {
            try
            {
                // Open the text file using a stream reader.
                var sr = new System.IO.StreamReader(lvl);
                // Only the first line is read; the whole map must sit on that line.
                lvlstr = sr.ReadLine();
                sr.Close();
            }
            catch (Exception e)
            {
                // Let the user know what went wrong.
                print("The file could not be read:");
                print(e.Message);
            }
        }
        // Ball records come before any '@'. Each '&'-separated record is "prefabIndex#x#y", so
        // "3#1.5#-2" spawns balloonsArray[3] at (1.5, -2, 2); every ball is placed at z = 2.
        string[] balStr = lvlstr.Split('@');
        string[] allBalls = balStr[0].Split('&');
        foreach (string ball in allBalls)
        {
            if (ball != string.Empty)
            {
                string[] ballStr = ball.Split('#');
                int ballIndex;
                ballIndex = int.Parse(ballStr[0]);
                GameObject newBalloon = (GameObject)Instantiate(
                    balloonsArray[ballIndex],
                    new Vector3(float.Parse(ballStr[1]), float.Parse(ballStr[2]), 2),
                    balloonBlower.transform.rotation
                );
                // The clone takes the prefab's name because the pop coroutines parse the name as
                // an int index into destroyFabs.
                newBalloon.name = balloonsArray[ballIndex].name;
                balloonlist.Add(newBalloon);

                balloon1 ballController = newBalloon.GetComponent<balloon1>();
                // Loaded balls are frozen as kinematic and marked touched, as placed board pieces.
                newBalloon.rigidbody.isKinematic = true;
                newBalloon.rigidbody.drag = 0.00001f;
                ballController.touch = true;
            }
        }
        shootDelay = Time.time;
        checkColors();
        getRandomBall();

        // The editor's map file is deleted after loading, so it is used only once.
        if (lvl == Application.dataPath + ("/demo/" + "editor map.elementus") && System.IO.File.Exists(lvl))
        {
            System.IO.File.Delete(lvl);
        }
    }
    /// <summary>
    /// Sets up a full map from ourMenu.rawMaps by asset name: the tutorial timer, sky, breakout or
    /// shooter props, lights, hidden overlays, iris reset, ball spawning, ball colours, launcher
    /// placement and the round labels.
    /// </summary>
    private void web_loadLevelCustomMap(string _lvl)
    {
        helperBool = false;
        helperTimer = Time.time;
        AtmosphereController sky = GameObject.Find("Atmospherics").GetComponent<AtmosphereController>();
        if (!MidnightMadnessModus)
        {
            sky.InitiateStandardMode();
        }
        else
        {
            sky.InitiateMidnightMode();
        }
        // Leftover popups from the previous map are dropped.
        achievementArray.Clear();
        achievementBool = false;
        // Breakout replaces the blower and aimer with a fresh breakout ball and a collider;
        // playBall is false, so the ball waits.
        if (breakusOutusModus)
        {
            for (int a = 0; a < breakout_balls.Count; a++)
            {
                Destroy(breakout_balls[a]);
            }
            breakout_balls.Clear();
            GameObject newBreakout_Ball = (GameObject)Instantiate(breakoutBall, transform.position, transform.rotation);
            breakout_balls.Add(newBreakout_Ball);
            aimer.active = false;
            breakoutCol.collider.active = true;
            breakoutCol.renderer.active = true;
            balloonBlower.renderer.enabled = false;
            breakoutBall breakoutBallScript = newBreakout_Ball.GetComponent<breakoutBall>();
            breakoutBallScript.playBall = false;
        }
        else
        {
            breakoutCol.collider.active = false;
            breakoutCol.renderer.active = false;
            breakoutBall.active = false;
            balloonBlower.renderer.enabled = true;
            aimer.active = true;
        }
        if (MidnightMadnessModus)
        {
            conquestLight.enabled = false;
            MMLight1.enabled = true;
            MMLight2.enabled = true;
        }
        else
        {
            conquestLight.enabled = true;
            MMLight1.enabled = false;
            MMLight2.enabled = false;
        }
        guiScore.enabled = false;
        guiBonus.enabled = false;
        guiComplete.enabled = false;
        guiGetReady.enabled = false;
        guiAchievement1.enabled = false;
        guiAchievement2.enabled = false;
        guitextureAchievement.enabled = false;
        guiAchievementIcon1.enabled = false;
        guiAchievementIcon2.enabled = false;
        guiGetReady.text = "press button to proceed";
        col.a = 0;
        col2.a = 0;
        col3.a = 0;
        col4.a = 0;
        col5.a = 0;
        col6.a = 0;
        col7.a = 0;
        col8.a = 0;
        guiScore.material.color = col;
        guiBonus.material.color = col2;
        guiComplete.material.color = col3;
        guiGetReady.material.color = col4;
        guiAchievement1.material.color = col5;
        guiAchievement2.material.color = col5;
        guitextureAchievement.color = col6;
        guiAchievementIcon1.color = col7;
        guiAchievementIcon2.color = col8;
        col9 = moveTexure.color;
        col10 = moveText.material.color;
        col9.a = 0;
        col10.a = 0;
        moveTexure.color = col9;
        moveText.material.color = col10;
        transform.localScale = new Vector3(2.1f, 0.4f, 0.4f);
        inf_points = 0;
        placers.transform.eulerAngles = placersRotation;
        fallDownInt = -1;
        rt = 0;
        timeShoot = 10f;
        for (int i = 0; i < 5; i++)
        {
            irisControllers[i].doneIris();
            irisControllers[i].closeIris(0);
            irisControllers[i].f = false;
            irisControllers[i].getReadyIris();
        }
        irisControllers[0].getReadyIris();
        int indexer = 0;

        // If no asset matches _lvl, indexer stays 0 and the first raw map is loaded.
        for (int i = 0; i < ourMenu.rawMaps.Length; i++)
        {
            if (ourMenu.rawMaps[i].name == _lvl)
            {
                indexer = i;
            }
        }



        TextAsset textAsset = (TextAsset)ourMenu.rawMaps[indexer];
        string lvlstr = textAsset.text;
        string[] balStr = lvlstr.Split('@');
        string[] allBalls = balStr[0].Split('&');
        // Same record format as loadLevelCustomMap; here kinematic is left as the prefab sets it.
        foreach (string ball in allBalls)
        {
            if (ball != string.Empty)
            {
                string[] ballStr = ball.Split('#');
                int ballIndex;
                ballIndex = int.Parse(ballStr[0]);
                GameObject newBalloon = (GameObject)Instantiate(
                    balloonsArray[ballIndex],
                    new Vector3(float.Parse(ballStr[1]), float.Parse(ballStr[2]), 2),
                    balloonBlower.transform.rotation
                );
                newBalloon.name = balloonsArray[ballIndex].name;
                balloonlist.Add(newBalloon);

                balloon1 ballController = newBalloon.GetComponent<balloon1>();
                newBalloon.rigidbody.drag = 0.00001f;
                ballController.touch = true;
            }
        }
        // currentMapIndex is taken from mapList[0]; callers pass mapList[0] as _lvl, so it names
        // the loaded map.
        for (int i = 0; i < ourMenu.rawMaps.Length; i++)
        {
            if (ourMenu.rawMaps[i].name == mapList[0])
            {
                currentMapIndex = i;
            }
        }
        shootDelay = Time.time;
        checkColors();
        getRandomBall();
        steamLeft.emit = true;
        steamRight.emit = true;
        steamTimer = Time.time;
        transform.eulerAngles = new Vector3(0, 0, bats[2].transform.eulerAngles.z);
        transform.position = bats[4].transform.position;
        // After clearing both picks, getRandomBall first gives the blower a colour in rand2 and
        // then a preview colour in rand, so the next map never starts with the previous map's
        // loaded ball.
        rand = -1;
        rand2 = -1;
        getRandomBall();

        string strRound = string.Empty;
        string strMap = string.Empty;
        string strRedundant = string.Empty;
        string strDiff = "Easy";
        if (!infinityModus)
        {
            if (difficulty == 1)
            {
                strDiff = "Normal";
            }
            if (difficulty == 2)
            {
                strDiff = "Hard";
            }
            // Maps 0 to 9 belong to round 1 and 10 onward to round 2; index 12 shows as "Map 3".
            if (currentMapIndex < 10)
            {
                strRound = "1";
                strMap = (currentMapIndex + 1).ToString();
            }
            else
            {
                strRound = "2";
                strMap = (currentMapIndex - 9).ToString();
            }
            // The first 10 characters of the menu's map name are dropped for display.
            strRedundant = ourMenu.mapName[currentMapIndex].Remove(0, 10);
            name_Round.text = "Round " + strRound + " - Map " + strMap;
            name_Map.text = strRedundant;
            name_Diff.text = strDiff;
            // Custom rounds number the map by how many maps are left instead of by index.
            if (conquestModus == false && MidnightMadnessModus == false)
            {
                if (currentMapIndex < 10)
                {
                    strMap = (currentMapIndex + 1).ToString();
                }
                else
                {
                    strMap = (currentMapIndex - 9).ToString();
                }
                int numerizer = 1 + customLenght - mapList.Count;
                string strnum = numerizer.ToString();
                name_Round.text = "Custom Round - Map " + strnum;
                name_Map.text = strRedundant;
                name_Diff.text = string.Empty;
            }

        }
        else
        {
            name_Round.text = "Infinity Modus";
            name_Map.text = string.Empty;
            name_Diff.text = string.Empty;
        }
    }
    /// <summary>
    /// From 0.75 seconds after a shot, the blower spins and rises at 15 units per second; it is
    /// then clamped to exactly baloonblowerY, which shootNewBall checks for with ==.
    /// </summary>
    private void reloadDummies()
    {
        if (balloonlist.Count > 0 && Time.time > shootDelay + 0.75f)
        {
            balloonBlower.transform.Rotate(Vector3.left, Space.Self);

            if (balloonBlower.transform.localPosition.y < baloonblowerY)
            {

                balloonBlower.transform.localPosition = new Vector3(0, balloonBlower.transform.localPosition.y + (15.0f * Time.deltaTime), 0.1f);
            }

            if (balloonBlower.transform.localPosition.y > baloonblowerY)
            {
                balloonBlower.transform.localPosition = new Vector3(0, baloonblowerY, 0.1f);
            }
            if (balloonBlower.renderer.enabled == false)
            {
                balloonBlower.renderer.enabled = true;
            }
        }
    }
    /// <summary>
    /// Runs only during live play; it also drives levelCleared and the shot clock, so both stop
    /// while paused, falling, in the menu or after game over.
    /// </summary>
    private void movementLauncher()
    {
        if (gameOver == false && Time.timeScale != 0 && fallingDown == false && ourMenu.turnMenuOff == true)
        {
            transform.eulerAngles = new Vector3(0, 0, bats[2].transform.eulerAngles.z);
            levelCleared();
            if (!breakusOutusModus) { time2Shoot(); };

            // Each held key adds 50 before scaling; horizontal keeps its scaled value between
            // frames, so mouse input is read only on frames where it is exactly zero.
            if (inputManager.isInput[0])
            {
                horizontal -= 50;
            }
            if (inputManager.isInput[1])
            {
                horizontal += 50;
            }
            if (inputManager.isInput[3])
            {
                turbo = 2;
            }
            else
            {
                turbo = 1;
            }

            horizontal2 = 0;
            if (horizontal == 0)
            {
                horizontal2 = Input.GetAxis("MouseLeft");
            }
            // Keys become degrees: 50 * deltaTime * sensitivity * turbo, capped at sensitivity *
            // turbo. With sensitivity 2 at 60 fps, that is 50 * 0.0167 * 2 ≈ 1.67 degrees, under
            // the cap of 2; turbo doubles both. Mouse uses axis * deltaTime * 200 * Msensitivity *
            // turbo, with no cap.
            horizontal *= Time.deltaTime * (sensitivity * turbo);
            horizontal2 *= Time.deltaTime * (200 * (Msensitivity * turbo));
            if (horizontal > sensitivity * turbo)
            {
                horizontal = sensitivity * turbo;
            }
            if (horizontal < -(sensitivity * turbo))
            {
                horizontal = -(sensitivity * turbo);
            }
            if (ac.currentContext == SoundContext.BUSTAMOVE)
            {
                // The launcher sounds play while the averaged recent rotation is above 0.3
                // degrees, and stop once it settles.
                if (Mathf.Abs((lastFrame + (horizontal) + (horizontal2)) / 2) > 0.3f)
                {
                    ac.sfx["launcher_rotate"].Play();
                    ac.sfx["launcher_start"].Play();
                }
                else
                {
                    ac.sfx["launcher_rotate"].Stop();
                    ac.sfx["launcher_start"].Stop();
                }
                lastFrame = (lastFrame * 0.1f) + (horizontal) + (horizontal2);
            }
            transform.RotateAround(centerPoint.transform.position, Vector3.forward, horizontal);
            transform.RotateAround(centerPoint.transform.position, Vector3.forward, horizontal2);
            GameObject glyphContainer = GameObject.Find("GlyphContainer");
            float localDegree = transform.eulerAngles.z;
            // The glyph target is sent only when the angle changes, using tier fallDownInt + 2 and
            // the angle mirrored as 360 - z.
            if (lastDegree != localDegree)
            {
                glyphContainer.GetComponent<GlyphController>().TargetByTierAtDegree(fallDownInt + 2, 360 - localDegree);
                lastDegree = localDegree;
            }
        }
    }
    /// <summary>
    /// A frozen ball whose destroyList holds more than one ball starts a group. The group is each
    /// ball in that list, each of their own lists, and the start ball, and each ball added to
    /// DestroyLinkList is scored and counted toward the meters once.
    /// </summary>
    private void destroyLinks()
    {
        for (int i = 0; i < balloonlist.Count; i++)
        {
            GameObject startBall = balloonlist[i];
            if (startBall)                                                                                          //if the ball is still in the game
            {
                balloon1 startBall_Script = startBall.GetComponent<balloon1>();
                if (startBall_Script.destroyList.Count > 1 && startBall.rigidbody.isKinematic)                                         //if the list contains more then one gameobject in it
                {
                    foreach (GameObject destroyBall in startBall_Script.destroyList)                                //do for every ball/GameObject that is found in the array/list
                    {
                        if (destroyBall)                                                                            //if the ball is not yet destroyed
                        {
                            balloon1 destroyBall_Script = destroyBall.GetComponent<balloon1>();
                            foreach (GameObject linkedBall in destroyBall_Script.destroyList)
                            {
                                if (linkedBall && !DestroyLinkList.Contains(linkedBall))
                                {
                                    DestroyLinkList.Add(linkedBall);
                                    scoreScript.newLink += 1;
                                    scoreScript.totalChain += 1;
                                    scoreScript.newScore = Time.time;
                                    addToElementalMeters(linkedBall.tag);
                                }
                            }
                            if (!DestroyLinkList.Contains(destroyBall))
                            {
                                DestroyLinkList.Add(destroyBall);                                   //Add it to the list
                                scoreScript.newLink += 1;
                                scoreScript.totalChain += 1;
                                scoreScript.newScore = Time.time;
                                addToElementalMeters(destroyBall.tag);
                            }
                            
                            if (!DestroyLinkList.Contains(startBall))
                            {
                                DestroyLinkList.Add(startBall);
                                scoreScript.newLink += 1;
                                scoreScript.totalChain += 1;
                                scoreScript.newScore = Time.time;
                                addToElementalMeters(startBall.tag);
                            }
                        }
                        
                    }
                }
            }
            // Destroyed balls are dropped from balloonlist during the same pass.
            if(!startBall)
            {
                balloonlist.Remove(startBall);
            }
        }
    }
    /// <summary>
    /// Pops matched balls one by one, after a 0.025-second wait and then a random pause of up to
    /// 0.05 seconds between pops. Each pop adds a chain marker, spawns the destroy prefab chosen by
    /// the ball's numeric name and submits one destroyed ball.
    /// </summary>
    private IEnumerator chainDestroyLinked()
    {
        destroyLinkInProgress = true;
        yield return new WaitForSeconds(0.025f);
        for(int i = 0; i < DestroyLinkList.Count; i++)
        {
            if (DestroyLinkList[i])                                                                                     //if the ball is still in there
            {
                GameObject pop = (GameObject)Instantiate(
                    pop1X,
                    DestroyLinkList[i].transform.position,
                    DestroyLinkList[i].transform.rotation
                );
                scoreScript.chainList.Add(pop);
                Instantiate(                                                                                            //instantiate a ball-destroy FAB
                    destroyFabs[int.Parse(DestroyLinkList[i].name)],
                    DestroyLinkList[i].transform.position,
                    DestroyLinkList[i].transform.rotation
                );
                ac.sfx["generic_pop"].Play();
                Destroy(DestroyLinkList[i]);                                                                       //Destroy the ball in the scene
                DestroyLinkList.Remove(DestroyLinkList[i]);
                Kongregate.SubmitStat("ballsDestroyed", 1);
            }
            else
            {
                // A destroyed entry is removed and the pass ends; Update starts the coroutine
                // again next frame while the list still has entries.
                DestroyLinkList.RemoveAt(i);
                break;
            }
            yield return new WaitForSeconds(UnityEngine.Random.value * 0.05f);
        }
        
        destroyLinkInProgress = false;
    }
    /// <summary>
    /// Pops detached or special-queued balls, always taking the head of the list. Breakout mode
    /// skips the chain marker and pays 10 points per ball instead.
    /// </summary>
    private IEnumerator chainDestroyUnlinked()
    {
        destroyInProgress = true;
        for(int i = 0; i < about2DestroyList.Count; i++)
        {
            // A destroyed head entry is removed and the pass ends, to be restarted by Update.
            if (!about2DestroyList[0])
            {
                about2DestroyList.Remove(about2DestroyList[0]);
                break;
            }
            if (!breakusOutusModus)
            {
                scoreScript.totalChain++;
                GameObject pop = (GameObject)Instantiate(
                    pop1X,
                    about2DestroyList[0].transform.position,
                    about2DestroyList[0].transform.rotation
                );
                scoreScript.chainList.Add(pop);
            }
            balloonlist.Remove(about2DestroyList[0]);
            Instantiate(
                destroyFabs[int.Parse(about2DestroyList[0].name)],
                about2DestroyList[0].transform.position,
                about2DestroyList[0].transform.rotation
            );

            ac.sfx["generic_pop"].Play();
            Destroy(about2DestroyList[0]);
            about2DestroyList.Remove(about2DestroyList[0]);
            Kongregate.SubmitStat("ballsDestroyed", 1);
            if (breakusOutusModus)
            {
                scoreScript.playerScore += 10;
            }
            yield return new WaitForSeconds(UnityEngine.Random.value * 0.05f);
        }
        destroyInProgress = false;
    }
    /// <summary>
    /// In infinity mode, time only counts up and pays score. Otherwise, time advances only while
    /// balls exist, and the launcher falls through tiers of 60 * diff_multiplyer seconds.
    /// </summary>
    private void clock()
    {
        if (infinityModus)
        {
            timer.text = "Time: " + (int)tijd;
            tijd += 1 * Time.deltaTime;
            inf_points += 1 * Time.deltaTime;
            if (inf_points > 5)
            {
                scoreScript.playerScore += (int)tijd;
                inf_points = 0;
            }
            infinityTimer = 15.0f;
        }
        if (infinityModus == false && gameOver == false && levelComplete == false)
        {
            if (difficulty == 2)
            {
                diff_multiplyer = 1;
            }
            if (difficulty == 1)
            {
                diff_multiplyer = 1;
            }
            if (difficulty == 0)
            {
                diff_multiplyer = 2;
            }
            // The warning plays in the last 5 seconds of each tier; on difficulty 0 a tier is 120
            // seconds, so it sounds while (int)tijd % 120 is 116 to 119.
            if ((int)tijd % (60 * diff_multiplyer) > (60 * diff_multiplyer) - 5)
            {
                ac.sfx["launcher_fall_warning"].Play();
            }
            else
            {
                ac.sfx["launcher_fall_warning"].Stop();
            }
            timer.text = "Time: " + (int)tijd;
            if (balloonlist.Count > 0) tijd += 1 * Time.deltaTime;
            // While tijd lies between (i+1) and (i+2) tier lengths, tier i is active: its iris
            // opens, iris i+1 gets ready and iris i-1 is done. Because i+1 reaches 5,
            // irisControllers needs at least six entries. The placers and the last ball are pulled
            // to the centre's depth.
            for (int i = 0; i < 5; i++)
            {
                int i_plus = (i + 1);
                if (tijd > i_plus * (60 * diff_multiplyer) && tijd < i_plus * (60 * diff_multiplyer) + (60 * diff_multiplyer))/*if tijd is higher the ((1/2/3/4/5) times(60 * 2))*/
                {
                    fallDownInt = i;
                    irisControllers[i].openIris();

                    irisControllers[i_plus].getReadyIris();
                    if (i != 0)
                    {
                        irisControllers[i - 1].doneIris();
                    }
                    placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);

                    if (lastBalloon)
                    {
                        lastBalloon.transform.position = new Vector3(lastBalloon.transform.position.x, lastBalloon.transform.position.y, placers.transform.position.z);
                    }
                }
            } ;
        }
    }
    /// <summary>
    /// Starts falling and tweens the centre, with a bounce, to the depth of bats[fallDownInt];
    /// fallDownInt must be 0 or more here.
    /// </summary>
    private void fallDown()
    {
        fallingDown = true;
        Hashtable hash = new Hashtable();
        hash.Add("x", centerPoint.transform.position.x);
        hash.Add("y", centerPoint.transform.position.y);
        hash.Add("z", bats[fallDownInt].transform.position.z);
        hash.Add("easetype", "bounce");
        hash.Add("time", 0.5f);
        iTween.MoveTo(centerPoint.gameObject, hash);
    }
    /// <summary>
    /// Tweens the launcher to bats[fallDownInt] with a bounce. iTween calls doneFalling by name on
    /// this object when the tween ends, so that method name must not change.
    /// </summary>
    private void fallDownBat()
    {
        Hashtable hash = new Hashtable();
        hash.Add("x", bats[fallDownInt].transform.position.x);
        hash.Add("y", bats[fallDownInt].transform.position.y);
        hash.Add("z", bats[fallDownInt].transform.position.z);
        hash.Add("easetype", "bounce");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("oncomplete", "doneFalling");
        hash.Add("time", 0.5f);
        iTween.MoveTo(gameObject, hash);
        ac.sfx["launcher_fall"].Play();
        
    }
    /// <summary>
    /// Ends the fall and asks Update for a connection check, since the move can detach balls.
    /// </summary>
    private void doneFalling()
    {
        fallingDown = false;
        goCheckConnection = true;
    }
    /// <summary>
    /// Rebuilds colorsLeft from balloonlist, skipping destroyed balls. ballsLeft is set to true
    /// when any ball is found, and cleared only when none of the first seven colours remain, so
    /// black balls alone count as a cleared board.
    /// </summary>
    public void checkColors()
    {                                                                                                               //checks all the colors on the grid that are still present
        for (int i = 0; i < 8; i++)
        {
            colorsLeft[i] = false;
        }
        foreach (GameObject ball in balloonlist)                                                                   //for every ball in the newest array "balloonlist" do..
        {
            if (ball)                                                                                             //if the ball is still in the game do..
            {
                if (ball.tag == "ball-water")                                                                       //and if the ball has the tag "ball-water" do..
                {
                    colorsLeft[0] = true;                                                                           //set booleen for the ball-water (cyan) color to true.
                    ballsLeft = true;
                }
                if (ball.tag == "ball-fire")                                                                        //do the same for all the other colors
                {
                    colorsLeft[1] = true;
                    ballsLeft = true;
                }
                if (ball.tag == "ball-gold")
                {
                    colorsLeft[2] = true;
                    ballsLeft = true;
                }
                if (ball.tag == "ball-air")
                {
                    colorsLeft[3] = true;
                    ballsLeft = true;
                }
                if (ball.tag == "ball-earth")
                {
                    colorsLeft[4] = true;
                    ballsLeft = true;
                }
                if (ball.tag == "ball-silver")
                {
                    colorsLeft[5] = true;
                    ballsLeft = true;
                }
                if (ball.tag == "ball-copper")
                {
                    colorsLeft[6] = true;
                    ballsLeft = true;
                }
                if (ball.tag == "ball-black")
                {
                    colorsLeft[7] = true;
                    ballsLeft = true;
                }
            }
        }
        if (!colorsLeft[0] && !colorsLeft[1] && !colorsLeft[2] && !colorsLeft[3] && !colorsLeft[4] && !colorsLeft[5] && !colorsLeft[6]) // if no booleens are returned true, the level is cleared.
        {
            ballsLeft = false;
        }
        // If the preview sphere shows a colour no longer on the board, pick again among colours 0
        // to 6 that are still present. Material names are compared without the " (Instance)"
        // suffix Unity adds to instanced materials.
        for (int i = 0; i < 7; i++)
        {
            string miniSphereMaterial = miniSphere.renderer.material.name.Replace(" (Instance)", string.Empty);
            if (!colorsLeft[i] && miniSphereMaterial == dummieMaterials[i].name && ballsLeft == true)
            {
                while (true)
                {
                    if (ballsLeft == false) 
                    {
                        break;
                    }
                    rand = UnityEngine.Random.Range(0, balloonsArray.Length);
                    if (colorsLeft[0] == false && rand == 0) continue;
                    if (colorsLeft[1] == false && rand == 1) continue;
                    if (colorsLeft[2] == false && rand == 2) continue;
                    if (colorsLeft[3] == false && rand == 3) continue;
                    if (colorsLeft[4] == false && rand == 4) continue;
                    if (colorsLeft[5] == false && rand == 5) continue;
                    if (colorsLeft[6] == false && rand == 6) continue;
                    if (rand > 6) continue;
                    miniSphere.renderer.material = dummieMaterials[rand];
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Counts the shot clock down while balls exist; below 4 (after rounding, so 3.4 gives 3) the
    /// launcher blinks with the seconds left.
    /// </summary>
    private void time2Shoot()
    {
        if (balloonlist.Count > 0 && gameOver == false && levelComplete == false)
        {
            timeShoot -= 1 * Time.deltaTime;
            int temp = Mathf.RoundToInt(timeShoot);
            if (temp < 4)
            {
                lc.Blink(temp);
            }
        }
    }
    /// <summary>
    /// Fires when the clock runs out, or on click or shoot key once 0.75 seconds have passed and
    /// the blower is at rest. The fired ball is the loaded colour rand2; the preview colour then
    /// moves into the blower and getRandomBall picks a new preview.
    /// </summary>
    private void shootNewBall()
    {
        if (!infinityModus && balloonlist.Count > 0 && Time.timeScale != 0 || infinityModus && Time.timeScale != 0)
        {
            if (gameOver == false && levelComplete == false)
            {
                if (timeShoot <= 0 || ((Input.GetMouseButtonDown(0) || inputManager.isInput[2]) && Time.time > shootDelay + 0.75f && balloonBlower.transform.localPosition.y == baloonblowerY))
                {
                    shootballs++;
                    // Shots are counted and submitted in batches of 10.
                    if (shootballs == 10)
                    {
                        Kongregate.SubmitStat("ballsShotTotal", 10);
                        shootballs = 0;
                    }
                    shootDelay = Time.time;
                    timeShoot = 10;
                    // Colours are refreshed before firing so the preview reroll only offers
                    // colours still on the board.
                    checkColors();
                    ac.sfx["ball_fire"].Play();
                    lc.ResetShotClock();
                    lc.secondsToGo = 10;
                    ac.sfx["ball_load"].Play();
                    GameObject newBalloon = (GameObject)Instantiate(
                            balloonsArray[rand2],
                            balloonBlower.transform.position,
                            balloonBlower.transform.rotation
                        );
                    newBalloon.name = balloonsArray[rand2].name;
                    balloonlist.Add(newBalloon);
                    lastBalloon = newBalloon;
                    balloonBlower.renderer.enabled = false;
                    balloonBlower.transform.localPosition = new Vector3(0, -2, 0.1f);
                    GameObject.Find("new launcher").GetComponent<LauncherController>().AnimatedPreviewHUB();

                    rand2 = rand;
                    balloonBlower.renderer.material = dummieMaterials[rand];
                    getRandomBall();
                }
            }
            
        }
    }
    /// <summary>
    /// Runs every frame once a non-infinity board is empty and some time has been played, stepping
    /// through phases as readyForNextLevel counts down from 10. The unlock check runs every one of
    /// these frames; its flags stop duplicate popups.
    /// </summary>
    private void levelCleared()
    {
        if (!infinityModus)
        {
            checkColors();
            if (!ballsLeft && tijd > 0)
            {
                if (mapList.Count == 1)
                {
                    ac.handleRoundOver();
                }
                else
                {
                    ac.handleLevelOver();
                }
                conquest_unlockingLogic();
                // On the first frame of the sequence the time bonus is 500 per second under 100
                // seconds, floored at 0: 40 seconds gives 30000, and 120 seconds gives 0.
                if (readyForNextLevel == 10)
                {
                    bonuspo = (int)((100 - tijd) * 500);
                    if (bonuspo < 0)
                    {
                        bonuspo = 0;
                    }
                    guiBonus.text = "BONUS : " + bonuspo;
                    bonusCounter = 0;
                    guiScore.enabled = true;
                    guiBonus.enabled = true;
                    guiComplete.enabled = true;
                    guiGetReady.enabled = true;
                }
                readyForNextLevel -= 1 * Time.deltaTime;
                if (achievementArray.Count > 0)
                {
                    achievementLogic(achievementArray[0].strAchievementTitle, achievementArray[0].strAchievementText, achievementArray[0].textureAchievementCategory, achievementArray[0].textureAchievementItem, achievementArray[0].highScore);
                }
                // From 10 to 8.5 the score and completion texts fade in; from 8.5 to 7 the bonus
                // fades in; from 7 to 6 the bonus is shown counting into the score.
                if (readyForNextLevel > 8.5 && readyForNextLevel < 10)
                {
                    col.a += 0.75f * Time.deltaTime;
                    guiScore.material.color = col;
                    guiScore.material.color = col;
                    guiScore.text = ("SCORE : " + scoreScript.playerScore);

                    col3.a += 1 * Time.deltaTime;
                    guiComplete.material.color = col3;
                    guiComplete.material.color = col3;
                } 
                if (readyForNextLevel < 8.5f && readyForNextLevel > 7)
                {
                    col2.a += 0.75f * Time.deltaTime;
                    guiBonus.material.color = col2;
                } 
                if (readyForNextLevel < 7 && readyForNextLevel > 6)
                {
                    bonusCounter += 1.5f * Time.deltaTime;
                    guiBonus.text = ("BONUS : " + (int)Mathf.Lerp(bonuspo, 0, bonusCounter));
                    guiScore.text = ("SCORE : " + (int)Mathf.Lerp(scoreScript.playerScore, scoreScript.playerScore + bonuspo, bonusCounter));
                }
                // Between 6 and 5 the bonus is added to the score once, and the bonus text then
                // fades out.
                if (readyForNextLevel < 6 && readyForNextLevel > 5)
                {
                    if (bonuspo != 0)
                    {
                        scoreScript.playerScore += bonuspo;
                        bonuspo = 0;
                        col2.a = 1;
                    }
                    if (bonuspo == 0)
                    {
                        col2.a -= 1 * Time.deltaTime;
                        guiBonus.material.color = col2;
                    }

                }
                // Between 5 and 3.5, maps other than the round's last jump straight to 2; the last
                // map shows an elemental bonus of 1000 per meter point, so meters of 3, 2, 0 and 5
                // give 10000.
                if (readyForNextLevel < 5 && readyForNextLevel > 3.5f)
                {
                    if (mapList.Count != 1)
                    {
                        readyForNextLevel = 2;
                        return;
                    }
                    else
                    {
                        bonuspo = (scoreScript.fireMeter + scoreScript.airMeter + scoreScript.earthMeter + scoreScript.waterMeter) * 1000;
                        guiBonus.text = ("ELEMENTAL BONUS : " + bonuspo);
                        col2.a += 0.75f * Time.deltaTime;
                        guiBonus.material.color = col2;
                        bonusCounter = 0;
                    }

                }
                // Between 3.5 and 2 the elemental bonus is shown counting into the score and all
                // four meters are zeroed.
                if (readyForNextLevel < 3.5f && readyForNextLevel > 2)
                {
                    bonusCounter += 1.5f * Time.deltaTime;
                    guiBonus.text = ("ELEMENTAL BONUS : " + (int)Mathf.Lerp(bonuspo, 0, bonusCounter));
                    guiScore.text = ("SCORE : " + (int)Mathf.Lerp(scoreScript.playerScore, scoreScript.playerScore + bonuspo, bonusCounter));
                    scoreScript.fireMeter = 0;
                    scoreScript.earthMeter = 0;
                    scoreScript.waterMeter = 0;
                    scoreScript.airMeter = 0;
                }
                // Below 2 the bonus is added. The highscore checks repeat every frame, but after
                // the first save the stored score equals the current one, so they queue one popup.
                // The continue prompt fades in only once no popups are waiting.
                if (readyForNextLevel < 2)
                {
                    if (bonuspo != 0)
                    {
                        scoreScript.playerScore += bonuspo;
                        bonuspo = 0;
                    }
                    if (conquestModus)
                    {
                        checkHighscores();
                    }
                    if (MidnightMadnessModus)
                    {
                        checkHighscoresMM();
                    }
                    if (achievementArray.Count == 0)
                    {
                        col4.a += 0.5f * Time.deltaTime;
                        guiGetReady.material.color = col4;
                        guiGetReady.material.color = col4;
                        col2.a -= 1 * Time.deltaTime;
                        guiBonus.material.color = col2;
                    }

                }
                // On the first frame of the sequence the tier is reset and all irises close.
                if (levelComplete == false)
                {
                    levelComplete = true;
                    fallDownInt = -1;
                    for (int i = 0; i < 5; i++)
                    {
                        irisControllers[i].doneIris();
                        irisControllers[i].closeIris(3);
                        irisControllers[i].f = false;
                        irisControllers[i].getReadyIris();
                    }
                    irisControllers[0].getReadyIris();
                }
                // Continuing needs a click or shoot input, the countdown below 2 and no popups
                // left. The finished map is removed from mapList; the next map loads if one
                // remains, and otherwise the run ends and the menu returns.
                if (Input.GetMouseButtonUp(0) || inputManager.isInput[2])
                {
                    if (readyForNextLevel < 2 && achievementArray.Count == 0 && tijd > 0)
                    {
                        if (balloonlist.Count > 0)
                        {
                            foreach (GameObject ball in balloonlist)
                            {
                                if (ball)
                                {
                                    Destroy(ball);
                                }
                            }
                            balloonlist.Clear();
                        }
                        readyForNextLevel = 10;
                        endLevel = true;
                        if (mapList.Count > 0)
                        {
                            mapList.RemoveAt(0);
                        }
                        if (mapList.Count > 0)
                        {
                            web_loadLevelCustomMap(mapList[0]);
                            checkConnections();
                            tijd = 0;
                            levelComplete = false;
                            endLevel = false;
                            fallingDown = false;
                            transform.position = bats[4].transform.position;
                            centerPoint.transform.position = new Vector3(centerPoint.transform.position.x, centerPoint.transform.position.y, 2);
                            placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);
                            rt = 0;
                            for (int i = 1; i < 5; i++)
                            {
                                irisControllers[i].doneIris();
                            }

                            ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["mapCleared"], 10);
                            ac.sfx["startup_horn"].Play();
                            ac.handleSpecialAvailable(0);
                            achievementSoundTriggered = false;
                            ac.gameIsPaused = false;
                            ac.currentContext = SoundContext.BUSTAMOVE;
                            ac.jukebox.PlayNext();
                        }
                        // Finishing round 2 submits a completion stat for the mode and difficulty.
                        if (round == 2 && conquestModus == true && difficulty == 0)
                        {
                            Kongregate.SubmitStat("completeConquestEasy", 1);
                        }
                        if (round == 2 && conquestModus == true && difficulty == 1)
                        {
                            Kongregate.SubmitStat("completeConquestNormal", 1);
                        }
                        if (round == 2 && conquestModus == true && difficulty == 2)
                        {
                            Kongregate.SubmitStat("completeConquestHard", 1);
                        }
                        if (round == 2 && MidnightMadnessModus == true && difficulty == 0)
                        {
                            Kongregate.SubmitStat("completeMMEasy", 1);
                        }
                        if (round == 2 && MidnightMadnessModus == true && difficulty == 1)
                        {
                            Kongregate.SubmitStat("completeMMNormal", 1);
                        }
                        if (round == 2 && MidnightMadnessModus == true && difficulty == 2)
                        {
                            Kongregate.SubmitStat("completeMMHard", 1);
                        }
                        if (mapList.Count == 0)
                        {
                            difficulty = -1;
                            round = -1;
                            tijd = 0;
                            levelComplete = false;
                            endLevel = false;
                            fallingDown = false;
                            transform.position = bats[4].transform.position;
                            centerPoint.transform.position = new Vector3(centerPoint.transform.position.x, centerPoint.transform.position.y, 2);
                            placers.transform.position = new Vector3(placers.transform.position.x, placers.transform.position.y, centerPoint.transform.position.z);
                            rt = 0;
                            for (int i = 1; i < 5; i++)
                            {
                                irisControllers[i].doneIris();
                            }

                            ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["roundCleared"], 10);
                            ac.currentContext = SoundContext.LOADMENU;
                            achievementSoundTriggered = false;
                            ac.gameIsPaused = false;
                            ourMenu.turnMenuOff = false;
                        }
                    }
                }

            }
        }
    }
    /// <summary>
    /// Shows one popup: its texts and icons are set and faded in at 0.25 per second until alpha
    /// passes 1 (about 4 seconds), then faded out at the same rate. Once alpha is below 0 the popup
    /// is removed from the queue, so the next call shows the next item. The sound plays once per
    /// popup, choosing the highscore or the unlock sound.
    /// </summary>
    private void achievementLogic(string a_text1, string a_text2, Texture2D icon1, Texture2D icon2, bool highscore)
    {
        if (!achievementSoundTriggered)
        {
            if (highscore)
            {
                ac.sfx["highScore"].Play();
            }
            else
            {
                ac.sfx["unlockingSound"].Play();
            }
            achievementSoundTriggered = true;
        }
        guiAchievement1.enabled = true;
        guiAchievement2.enabled = true;
        guitextureAchievement.enabled = true;
        guiAchievementIcon1.enabled = true;
        guiAchievementIcon2.enabled = true;

        if (achievementFade == false)
        {
            guiAchievement1.text = a_text1;
            guiAchievement2.text = a_text2;
            guiAchievementIcon1.texture = icon1;
            guiAchievementIcon2.texture = icon2;
            col5.a += 0.25f * Time.deltaTime;
            col6.a += 0.25f * Time.deltaTime;
            col7.a += 0.25f * Time.deltaTime;
            col8.a += 0.25f * Time.deltaTime;
            guiAchievement1.material.color = col5;
            guiAchievement2.material.color = col5;
            guitextureAchievement.color = col6;
            guiAchievementIcon1.color = col7;
            guiAchievementIcon2.color = col8;
        }

        if (col5.a > 1)
        {
            achievementFade = true;
        }
        if (achievementFade == true)
        {
            col5.a -= 0.25f * Time.deltaTime;
            col6.a -= 0.25f * Time.deltaTime;
            col7.a -= 0.25f * Time.deltaTime;
            col8.a -= 0.25f * Time.deltaTime;
            guiAchievement1.material.color = col5;
            guiAchievement2.material.color = col5;
            guitextureAchievement.color = col6;
            guiAchievementIcon1.color = col7;
            guiAchievementIcon2.color = col8;
        }
        if (col5.a < 0 && achievementFade == true)
        {
            achievementArray.RemoveAt(0);
            achievementFade = false;
            achievementBool = false;
            achievementSoundTriggered = false;
        }
    }
    /// <summary>
    /// Unlocks follow from finishing a map. A conquest map below index 19 unlocks the next map. The
    /// last map of a round (mapList.Count == 1) unlocks that round at the difficulty played and
    /// every lower one. Round 2 on hard unlocks modus 2, and round 1 on easy or normal unlocks
    /// modus 3. Every change is saved as "1|" or "0|" per entry and queues a popup.
    /// </summary>
    private void conquest_unlockingLogic()
    {
        if (conquestModus && currentMapIndex < 19)
        {
            if (ourMenu.unl_conquestMaps[currentMapIndex + 1] == false)
            {
                ourMenu.unl_conquestMaps[currentMapIndex + 1] = true;
                string output = string.Empty;
                for (int i = 0; i < ourMenu.rawMaps.Length; i++)
                {
                    if (ourMenu.unl_conquestMaps[i])
                    {
                        output += "1|";
                    }
                    else
                    {
                        output += "0|";
                    }
                }
                PlayerPrefs.SetString("_ul_m", output);
                AchievementItem unl_map = new AchievementItem();
                unl_map.strAchievementTitle = "new map unlocked";
                string strMap = ourMenu.mapName[currentMapIndex + 1].Remove(0, 10);
                unl_map.strAchievementText = strMap;
                unl_map.textureAchievementCategory = achievementIconsArray[7];
                unl_map.textureAchievementItem = ourMenu.mapScreen[currentMapIndex + 1];
                achievementArray.Add(unl_map);

            }
        }
        // Round unlocks use the round index directly, so only rounds 0 and 1 pass the round < 2
        // check; the saved strings always cover 10 rounds.
        if (mapList.Count == 1 && difficulty != -1 && ourMenu.toggleGameTypeBool[0] == true && conquestModus == true && round < 2)
        {
            if (ourMenu.unl_conquestRounds_Easy[round] == false && difficulty == 0)
            {
                ourMenu.unl_conquestRounds_Easy[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            if (ourMenu.unl_conquestRounds_Normal[round] == false && difficulty == 1)
            {
                ourMenu.unl_conquestRounds_Easy[round] = true;
                ourMenu.unl_conquestRounds_Normal[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy & Normal";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            if (ourMenu.unl_conquestRounds_Hard[round] == false && difficulty == 2)
            {
                ourMenu.unl_conquestRounds_Easy[round] = true;
                ourMenu.unl_conquestRounds_Normal[round] = true;
                ourMenu.unl_conquestRounds_Hard[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy, Normal & Hard";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            string outE = string.Empty;
            string outN = string.Empty;
            string outH = string.Empty;
            for (int i = 0; i < 10; i++)
            {
                if (ourMenu.unl_conquestRounds_Easy[i])
                {
                    outE += "1|";
                }
                else
                {
                    outE += "0|";
                }
                if (ourMenu.unl_conquestRounds_Normal[i])
                {
                    outN += "1|";
                }
                else
                {
                    outN += "0|";
                }
                if (ourMenu.unl_conquestRounds_Hard[i])
                {
                    outH += "1|";
                }
                else
                {
                    outH += "0|";
                }
            }
            PlayerPrefs.SetString("_ul_rE", outE);
            PlayerPrefs.SetString("_ul_rN", outN);
            PlayerPrefs.SetString("_ul_rH", outH);
        }
        if (mapList.Count == 1 && difficulty != -1 && ourMenu.toggleGameTypeBool[1] == true && MidnightMadnessModus == true && round < 2)
        {
            if (ourMenu.unl_conquestRounds_EasyMM[round] == false && difficulty == 0)
            {
                ourMenu.unl_conquestRounds_EasyMM[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            if (ourMenu.unl_conquestRounds_NormalMM[round] == false && difficulty == 1)
            {
                ourMenu.unl_conquestRounds_EasyMM[round] = true;
                ourMenu.unl_conquestRounds_NormalMM[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy & Normal";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            if (ourMenu.unl_conquestRounds_HardMM[round] == false && difficulty == 2)
            {
                ourMenu.unl_conquestRounds_EasyMM[round] = true;
                ourMenu.unl_conquestRounds_NormalMM[round] = true;
                ourMenu.unl_conquestRounds_HardMM[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy, Normal & Hard";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            string outE = string.Empty;
            string outN = string.Empty;
            string outH = string.Empty;
            for (int i = 0; i < 10; i++)
            {
                if (ourMenu.unl_conquestRounds_EasyMM[i])
                {
                    outE += "1|";
                }
                else
                {
                    outE += "0|";
                }
                if (ourMenu.unl_conquestRounds_NormalMM[i])
                {
                    outN += "1|";
                }
                else
                {
                    outN += "0|";
                }
                if (ourMenu.unl_conquestRounds_HardMM[i])
                {
                    outH += "1|";
                }
                else
                {
                    outH += "0|";
                }
            }
            PlayerPrefs.SetString("_ul_rEMM", outE);
            PlayerPrefs.SetString("_ul_rNMM", outN);
            PlayerPrefs.SetString("_ul_rHMM", outH);
        }
        if (mapList.Count == 1 && difficulty != -1 && ourMenu.toggleGameTypeBool[1] == true && breakusOutusModus == true && round < 2)
        {
            if (ourMenu.unl_conquestRounds_EasyBO[round] == false && difficulty == 0)
            {
                ourMenu.unl_conquestRounds_EasyBO[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            if (ourMenu.unl_conquestRounds_NormalBO[round] == false && difficulty == 1)
            {
                ourMenu.unl_conquestRounds_EasyBO[round] = true;
                ourMenu.unl_conquestRounds_NormalBO[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy  & Normal";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            if (ourMenu.unl_conquestRounds_HardBO[round] == false && difficulty == 2)
            {
                ourMenu.unl_conquestRounds_EasyBO[round] = true;
                ourMenu.unl_conquestRounds_NormalBO[round] = true;
                ourMenu.unl_conquestRounds_HardBO[round] = true;
                AchievementItem unl_round = new AchievementItem();
                unl_round.strAchievementTitle = "new round unlocked";
                unl_round.strAchievementText = "Round " + (round + 1) + ": Easy, Normal & Hard";
                unl_round.textureAchievementCategory = achievementIconsArray[7];
                unl_round.textureAchievementItem = achievementIconsArray[6];
                achievementArray.Add(unl_round);
            }
            string outE = string.Empty;
            string outN = string.Empty;
            string outH = string.Empty;
            for (int i = 0; i < 10; i++)
            {
                if (ourMenu.unl_conquestRounds_EasyBO[i])
                {
                    outE += "1|";
                }
                else
                {
                    outE += "0|";
                }
                if (ourMenu.unl_conquestRounds_NormalBO[i])
                {
                    outN += "1|";
                }
                else
                {
                    outN += "0|";
                }
                if (ourMenu.unl_conquestRounds_HardBO[i])
                {
                    outH += "1|";
                }
                else
                {
                    outH += "0|";
                }
            }
            PlayerPrefs.SetString("_ul_rEBO", outE);
            PlayerPrefs.SetString("_ul_rNBO", outN);
            PlayerPrefs.SetString("_ul_rHBO", outH);
        }

        if (mapList.Count == 1 && difficulty != -1 && ourMenu.toggleGameTypeBool[0] == true && conquestModus)
        {
            if (round == 2 && difficulty == 2 && ourMenu.unl_modus[2] == false)
            {
                ourMenu.unl_modus[2] = true;
                AchievementItem unl_modus = new AchievementItem();
                unl_modus.strAchievementTitle = "new modus unlocked";
                unl_modus.strAchievementText = ourMenu.modusName[2];
                unl_modus.textureAchievementCategory = achievementIconsArray[7];
                unl_modus.textureAchievementItem = achievementIconsArray[5];
                achievementArray.Add(unl_modus);
            }
            if (round == 1)
            {
                if (difficulty == 1 || difficulty == 0)
                {
                    if (ourMenu.unl_modus[3] == false)
                    {
                        ourMenu.unl_modus[3] = true;
                        AchievementItem unl_modus = new AchievementItem();
                        unl_modus.strAchievementTitle = "new modus unlocked";
                        unl_modus.strAchievementText = ourMenu.modusName[3];
                        unl_modus.textureAchievementCategory = achievementIconsArray[7];
                        unl_modus.textureAchievementItem = achievementIconsArray[8];
                        achievementArray.Add(unl_modus);
                    }
                }
            }
            string output = string.Empty;
            for (int i = 0; i < ourMenu.unl_modus.Count; i++)
            {
                if (ourMenu.unl_modus[i])
                {
                    output += "1|";
                }
                else
                {
                    output += "0|";
                }
            }
            PlayerPrefs.SetString("_ul_ms", output);
        }
        if (mapList.Count == 1 && difficulty != -1 && ourMenu.toggleGameTypeBool[1] == true && MidnightMadnessModus == true)
        {
            string output = string.Empty;
            for (int i = 0; i < ourMenu.unl_modus.Count; i++)
            {
                if (ourMenu.unl_modus[i])
                {
                    output += "1|";
                }
                else
                {
                    output += "0|";
                }
            }
            PlayerPrefs.SetString("_ul_ms", output);
        }
    }
    /// <summary>
    /// Rebuilds the reachable set and queues every frozen ball outside it for popping, unless it is
    /// already in either pop list. The check is skipped while falling, and destroyed entries are
    /// removed from balloonlist.
    /// </summary>
    private void checkUnconnected()
    {
        if (goCheckConnection == false)
        {
            return;
        }
        checkConnections();
        for (int i = 0; i < balloonlist.Count; i++)
        {
            if (balloonlist[i])
            {
                if (!myTree.Contains(balloonlist[i]) && balloonlist[i].rigidbody.isKinematic && !fallingDown && !about2DestroyList.Contains(balloonlist[i]) && !DestroyLinkList.Contains(balloonlist[i]))
                {
                    about2DestroyList.Add(balloonlist[i]);
                }

            }
            if (balloonlist[i] == null)
            {
                balloonlist.RemoveAt(i);
            }
        }
        goCheckConnection = false;
    }
    /// <summary>
    /// Scores a popped ball by tag: the four element tags raise their meter by one, gold, silver
    /// and copper add 5000, 2500 and 1000 points, and black adds nothing.
    /// </summary>
    public void addToElementalMeters(string bal_tag)
    {
        if (bal_tag == "ball-water")
        {
            scoreScript.waterMeter++;
        }
        if (bal_tag == "ball-fire")
        {
            scoreScript.fireMeter++;
        }
        if (bal_tag == "ball-gold")
        {
            scoreScript.playerScore += 5000;
        }
        if (bal_tag == "ball-silver")
        {
            scoreScript.playerScore += 2500;
        }
        if (bal_tag == "ball-copper")
        {
            scoreScript.playerScore += 1000;
        }
        if (bal_tag == "ball-air")
        {
            scoreScript.airMeter++;
        }
        if (bal_tag == "ball-earth")
        {
            scoreScript.earthMeter++;
        }
        if (bal_tag == "ball-black")
        {

        }
    }
    /// <summary>
    /// Outside infinity mode, draws indices until one names a colour still on the board among 0 to
    /// 6. If rand2 is empty, the first pick loads the blower and the loop draws again for the
    /// preview. The loop runs only if one of the first seven flags is set.
    /// </summary>
    public void getRandomBall()
    {
        if (balloonlist.Count > 0 && infinityModus == false)
        {
            bool anyColorLeft = System.Array.IndexOf(colorsLeft, true, 0, 7) >= 0;
            while (anyColorLeft)
            {
                rand = UnityEngine.Random.Range(0, balloonsArray.Length);
                if (colorsLeft[0] == false && rand == 0) continue;
                if (colorsLeft[1] == false && rand == 1) continue;
                if (colorsLeft[2] == false && rand == 2) continue;
                if (colorsLeft[3] == false && rand == 3) continue;
                if (colorsLeft[4] == false && rand == 4) continue;
                if (colorsLeft[5] == false && rand == 5) continue;
                if (colorsLeft[6] == false && rand == 6) continue;
                if (rand > 6) continue;
                if (rand2 < 0)
                {
                    rand2 = rand;
                    balloonBlower.renderer.material = dummieMaterials[rand];
                }
                else
                {
                    miniSphere.renderer.material = dummieMaterials[rand];
                    break;
                }
            }
        }
        // Infinity mode allows any material index, with no board check.
        if (infinityModus == true)
        {
            while (true)
            {
                rand = UnityEngine.Random.Range(0, dummieMaterials.Length);
                if (rand2 < 0)
                {
                    rand2 = rand;
                    balloonBlower.renderer.material = dummieMaterials[rand];
                }
                else
                {
                    miniSphere.renderer.material = dummieMaterials[rand];
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Breadth-first search: the seed is every ball within 0.6 units of the centre, and each ball
    /// in myTree then adds the balls within 0.6 units of it. The for loop re-reads Count, so balls
    /// added during the pass are searched too.
    /// </summary>
    public void checkConnections()
    {
        myTree.Clear();
        Collider[] hitColliders = Physics.OverlapSphere(centerPoint.transform.position, 0.6f);        //collect all balloons in a radius of 0.6 units around the middle
        foreach (Collider coli in hitColliders)                                                       //for every ball that is in the list    
        {
            if (!myTree.Contains(coli.gameObject))
            {
                if (coli.gameObject.tag == "ball-water" || coli.gameObject.tag == "ball-fire" || coli.gameObject.tag == "ball-gold" || coli.gameObject.tag == "ball-air"
                    || coli.gameObject.tag == "ball-earth" || coli.gameObject.tag == "ball-silver" || coli.gameObject.tag == "ball-copper" || coli.gameObject.tag == "ball-black")
                {       //and if its tag is that of a a destroyable ball do..
                    myTree.Add(coli.gameObject);
                }
            }
        }
        for (int i = 0; i < myTree.Count; i++)//breadth first searching by checking what the second level of the tree contains, thus the tree grows
        {
            Collider[] hitColliders2 = Physics.OverlapSphere(myTree[i].transform.position, 0.6f);	//create a second array of all the objects that are near the balls in myTree
            foreach (Collider coli in hitColliders2)																	//for every object in this new array ..
            {
                if (!myTree.Contains(coli.gameObject))													//if myTree list doesnt contain the object if has found in this array
                {
                    if (coli.gameObject.tag == "ball-water" || coli.gameObject.tag == "ball-fire" || coli.gameObject.tag == "ball-gold" || coli.gameObject.tag == "ball-air"
                        || coli.gameObject.tag == "ball-earth" || coli.gameObject.tag == "ball-silver" || coli.gameObject.tag == "ball-copper" || coli.gameObject.tag == "ball-black")		//and this new object it itself a destroyable ball
                    {
                        myTree.Add(coli.gameObject);																	//then add this object to myTree !!
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts a run: resets time and rotation, starts the music and horn, loads mapList[0] if there
    /// is one, and builds the first connection tree.
    /// </summary>
    public void OngameStart()
    {
        rt = 0;
        tijd = 0;
        ac.jukebox.PlayNext();
        ac.handleSpecialAvailable(0);
        achievementSoundTriggered = false;
        ac.sfx["startup_horn"].Play();

        if (mapList.Count > 0)
        {
            web_loadLevelCustomMap(mapList[0]);
        }
        checkConnections();    //checks how many gameObjects are connected to eachother
    }

    /// <summary>
    /// Data for one queued popup: title, text, category icon, item icon, and whether to play the
    /// highscore sound.
    /// </summary>
    private class AchievementItem : UnityEngine.Object
    {
        public string strAchievementTitle;
        public string strAchievementText;
        public Texture2D textureAchievementCategory;
        public Texture2D textureAchievementItem;
        public bool highScore = false;
    }

    /// <summary>
    /// Stores and submits the conquest score when it beats the saved value for the current
    /// difficulty and round; a missing key reads as 0, so the first finish always counts.
    /// </summary>
    private void checkHighscores()
    {
        if (difficulty == 0 && round == 1)
        {
            int checkScore = PlayerPrefs.GetInt("highscoreEasyRound1");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("highscoreEasyRound1", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Conquest Round 1: easy";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("highscore Easy Round 1", scoreScript.playerScore);
            }
        }
        if (difficulty == 0 && round == 2)
        {
            int checkScore = PlayerPrefs.GetInt("highscoreEasyRound2");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("highscoreEasyRound2", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Conquest Round 2: easy";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("highscore Easy Round 2", scoreScript.playerScore);
            }
        }
        if (difficulty == 1 && round == 1)
        {
            int checkScore = PlayerPrefs.GetInt("highscoreNormalRound1");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("highscoreNormalRound1", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Conquest Round 1: normal";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("highscore Normal Round 1", scoreScript.playerScore);
            }
        }
        if (difficulty == 1 && round == 2)
        {
            int checkScore = PlayerPrefs.GetInt("highscoreNormalRound2");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("highscoreNormalRound2", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Conquest Round 2: normal";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("highscore Normal Round 2", scoreScript.playerScore);
            }
        }
        if (difficulty == 2 && round == 1)
        {
            int checkScore = PlayerPrefs.GetInt("highscoreHardRound1");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("highscoreHardRound1", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Conquest Round 1: hard";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("highscore Hard Round 1", scoreScript.playerScore);
            }
        }
        if (difficulty == 2 && round == 2)
        {
            int checkScore = PlayerPrefs.GetInt("highscoreHardRound2");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("highscoreHardRound2", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Conquest Round 2: hard";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("highscore Hard Round 2", scoreScript.playerScore);
            }
        }
    }
    /// <summary>
    /// Same highscore check for midnight madness, under its own keys and popup text.
    /// </summary>
    private void checkHighscoresMM()
    {
        if (difficulty == 0 && round == 1)
        {
            int checkScore = PlayerPrefs.GetInt("MMhighscoreEasyRound1");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("MMhighscoreEasyRound1", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Midnight Madness Round 1: easy";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("MM highscore Easy Round 1", scoreScript.playerScore);
            }
        }
        if (difficulty == 0 && round == 2)
        {
            int checkScore = PlayerPrefs.GetInt("MMhighscoreEasyRound2");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("MMhighscoreEasyRound2", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Midnight Madness Round 2: easy";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("MM highscore Easy Round 2", scoreScript.playerScore);
            }
        }
        if (difficulty == 1 && round == 1)
        {
            int checkScore = PlayerPrefs.GetInt("MMhighscoreNormalRound1");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("MMhighscoreNormalRound1", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Midnight Madness Round 1: normal";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("MM highscore Normal Round 1", scoreScript.playerScore);
            }
        }
        if (difficulty == 1 && round == 2)
        {
            int checkScore = PlayerPrefs.GetInt("MMhighscoreNormalRound2");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("MMhighscoreNormalRound2", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Midnight Madness Round 2: normal";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("MM highscore Normal Round 2", scoreScript.playerScore);
            }
        }
        if (difficulty == 2 && round == 1)
        {
            int checkScore = PlayerPrefs.GetInt("MMhighscoreHardRound1");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("MMhighscoreHardRound1", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Midnight Madness Round 1: hard";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("MM highscore Hard Round 1", scoreScript.playerScore);
            }
        }
        if (difficulty == 2 && round == 2)
        {
            int checkScore = PlayerPrefs.GetInt("MMhighscoreHardRound2");
            if (scoreScript.playerScore > checkScore)
            {
                PlayerPrefs.SetInt("MMhighscoreHardRound2", scoreScript.playerScore);
                AchievementItem unl_highscore = new AchievementItem();
                unl_highscore.strAchievementTitle = "new highscore achieved !";
                unl_highscore.strAchievementText = "Midnight Madness Round 2: hard";
                unl_highscore.textureAchievementCategory = achievementIconsArray[0];
                unl_highscore.textureAchievementItem = achievementIconsArray[1];
                unl_highscore.highScore = true;
                achievementArray.Add(unl_highscore);
                Kongregate.SubmitStat("MM highscore Hard Round 2", scoreScript.playerScore);
            }
        }
    }
    /// <summary>
    /// Saves and submits the infinity score only when it beats the stored best; no popup is queued
    /// here.
    /// </summary>
    private void infinityHighscore(int submitScore)
    {
        int checkScore = PlayerPrefs.GetInt("highscoreInfinity");
        if (submitScore > checkScore)
        {
            PlayerPrefs.SetInt("highscoreInfinity", submitScore);
            Kongregate.SubmitStat("highscore Infinity", submitScore);
        }
    }
}
