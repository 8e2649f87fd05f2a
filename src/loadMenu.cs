/*
 * Builds the level-select screen. It loads map text assets and thumbnails from the Demo resources
 * folder and reads unlock flags from PlayerPrefs. It then draws an immediate-mode GUI where the
 * player picks a game type, a difficulty, and then a round, a modus or single maps. Start loads
 * the unlock flags and map info once, Update rescales the layout each frame, and OnGUI draws the
 * windows and handles BACK and START. Choices build up in selectedRound, menuDiffInt, modusBools
 * and the shared batScript's mapList and mode flags. START turns them into a map list and calls
 * batScript.OngameStart, after which turnMenuOff stops all drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
using UnityEngine;
public class loadMenu : MonoBehaviour
{
	AudioController ac;
	/// <summary>
	/// Shared game controller; this menu writes the queued maps, round, difficulty, mode flags and
	/// score resets into it and starts play through it.
	/// </summary>
	public batSingleplay batScript;
	/// <summary>
	/// Once true, Update and OnGUI skip all their work; START sets it after the game begins.
	/// </summary>
	public bool turnMenuOff;
	public GUISkin introSkin;
	public GUISkin introSkin2;
	public Texture2D home_screen_background;
	public Texture2D logo;
	public Texture2D overlay;
	public Texture2D picker_foundation;
	public Texture2D picker_overlay;
	
	/// <summary>
	/// Row backgrounds for the plain round list and the map picker: normal, selected and locked,
	/// swapped into introSkin's box style before each row's button is drawn.
	/// </summary>
	public Texture2D buttonBackground;
	public Texture2D buttonBackground_selected;
	public Texture2D buttonBackground_locked;
	
	/// <summary>
	/// Row backgrounds used only by loadMapWindow_custom02.
	/// </summary>
	public Texture2D buttonBackgroundMM;
	public Texture2D buttonBackground_selectedMM;
	public Texture2D buttonBackground_lockedMM;
	
	/// <summary>
	/// Row backgrounds used only by loadMapWindow_custom03.
	/// </summary>
	public Texture2D buttonBackgroundBO;
	public Texture2D buttonBackground_selectedBO;
	public Texture2D buttonBackground_lockedBO;
	
	//Custom maps
	public Texture2D[] modus_buttonBackground_normal;
	/// <summary>
	/// Together with the normal array above and the locked one below, indexed by modus row in
	/// loadMapWindow2, so each needs at least modusName.Count entries.
	/// </summary>
	public Texture2D[] modus_buttonBackground_selected;
	public Texture2D[] modus_buttonBackground_locked;
	
	/// <summary>
	/// Screen size divided by the 1280x1024 reference layout; every rectangle is multiplied by
	/// these, e.g. a 1920x1080 screen gives 1.5 and about 1.055.
	/// </summary>
	float widthMultiplyer;
	float heightMultiplyer;
	
	private bool menuBool = true;
	Vector2 scrollPosition;
	private Rect fileWindow;
	private Rect fileMenuWindow;
	private bool getfiles;
	private bool loadMapBool;
	
	//MAP INFO
	string url;
	/// <summary>
	/// Parallel lists with one slot per loaded map asset, padded in Start and then filled by
	/// getConquestMapInfo and conquest_ScreenShotThumb; index i refers to rawMaps[i].
	/// </summary>
	public List<string> mapName;
	List<String> mapAuthor;
	List<String> mapTrackData;
	List<int> mapSphereAmount;
	public List<Texture2D> mapScreen;
	/// <summary>
	/// Thumbnails drawn beside round rows by index round minus one; swapRoundScreens rotates only
	/// entries 0 and 1, the others keep noScreenShot.
	/// </summary>
	List<Texture2D> roundScreen;
	
	/// <summary>
	/// Running seconds counter for swapRoundScreens, wrapped back to zero once its integer part
	/// passes 9.
	/// </summary>
	float int_map;
	Texture2D mapScreenShot;
	public Texture2D noScreenShot;
	
	string Author = string.Empty;
	/// <summary>
	/// x holds the round number 1 to 10, with 0 meaning none chosen; y holds the difficulty index 0
	/// to 2 it was picked under.
	/// </summary>
	public Vector2 selectedRound;
	/// <summary>
	/// Captions for the two game-type buttons, read by index 0 and 1.
	/// </summary>
	public List<String> stringGameType;
	
	//Difficulty Rounds
	public List<bool> unl_conquestRounds_Easy;
	/// <summary>
	/// One flag per round, indexed round minus one, filled by init_unlockables; the list counts
	/// come from the inspector and must not exceed the number of pieces in the stored string, or
	/// the load loop reads past the split array.
	/// </summary>
	public List<bool> unl_conquestRounds_Normal;
	public List<bool> unl_conquestRounds_Hard;
	
	//Maps
	public List<bool> unl_conquestMaps;
	//Modus
	public List<bool> unl_modus;
	
	//Midnight Round
	public List<bool> unl_conquestRounds_EasyMM;
	public List<bool> unl_conquestRounds_NormalMM;
	public List<bool> unl_conquestRounds_HardMM;
	
	//Breakus Round
	public List<bool> unl_conquestRounds_EasyBO;
	public List<bool> unl_conquestRounds_NormalBO;
	public List<bool> unl_conquestRounds_HardBO;
	
	/// <summary>
	/// Every text asset and every texture under the Demo resources folder; map i and thumbnail i
	/// are paired purely by position, so both loads must return matching order and count.
	/// </summary>
	public UnityEngine.Object[] rawMaps;
	public UnityEngine.Object[] rawScreens;
	
	/// <summary>
	/// Difficulty chosen in the header window, an index into menuDiff; START also copies it into
	/// batScript.difficulty after the game begins.
	/// </summary>
	int menuDiffInt = 0;
	
	/// <summary>
	/// Exclusive selection of the two game types: entry 0 shows the difficulty round list, entry 1
	/// the modus list; Start appends two entries and marks entry 0.
	/// </summary>
	public List<bool> toggleGameTypeBool = new List<bool>(2);
	
	//Modus
	private List<bool> modusBools = new List<bool>(30);
	/// <summary>
	/// Names and descriptions per modus row; START reads names 1 to 3 and OnGUI opens a sub-list
	/// for modus 0, 1 and 3.
	/// </summary>
	public List<string> modusName = new List<string>(10);
	public List<string> modusInfo = new List<string>(10);
	/// <summary>
	/// Name of the modus committed by START; loadMapMenu treats an empty value as no modus chosen.
	/// </summary>
	string selectedModus = string.Empty;
	
	int lastGameTypeButton = 1;
	
	string[] menuDiff = new string[]{
		"Easy",
		"Normal",
		"Hard"
	};
		
	/// <summary>
	/// Unlock flags load first, then the map lists are padded to rawMaps.Length so later steps can
	/// assign by index; roundScreen gets 30 placeholder thumbnails and modusBools 30 false flags.
	/// </summary>
	void Start ()
	{		
		init_unlockables();
		rawMaps = Resources.LoadAll ("Demo", typeof(TextAsset));
		rawScreens = Resources.LoadAll ("Demo", typeof(Texture2D));
		
		scrollPosition = new Vector2(0,0);
		mapScreenShot = new Texture2D(256,256);
		mapName = new List<string>(rawMaps.Length);
		mapAuthor = new List<string>(rawMaps.Length);
		mapScreen = new List<Texture2D>(rawMaps.Length);
		mapSphereAmount = new List<int>(rawMaps.Length);
		mapTrackData = new List<string>(rawMaps.Length);
		roundScreen = new List<Texture2D>(10);
		
		for(int i = 0 ; i < 30 ; i++)
		{
			roundScreen.Add(noScreenShot);
			modusBools.Add(false);
		}
		for(int i = 0 ; i < 2 ; i++)
		{
			toggleGameTypeBool.Add(false);
		}
		toggleGameTypeBool[0] = true;
		for(int i = 0 ; i < rawMaps.Length ; i++)
		{
			mapName.Add(string.Empty);
			mapAuthor.Add(string.Empty);
			mapScreen.Add(noScreenShot);
			mapSphereAmount.Add(0);
			mapTrackData.Add(string.Empty);
		}
		// Each map is parsed and given the texture at the same index in rawScreens, which must
		// therefore be at least as long as rawMaps.
		for(int i = 0 ; i < rawMaps.Length ; i++)
		{
			getConquestMapInfo(i);
			conquest_ScreenShotThumb(i);
		}
		// The audio controller is fetched only after loading; Update and every click handler rely
		// on it being set.
		ac = AudioController.Instance;
		//hardcoded context
		ac.currentContext = SoundContext.LOADMENU;
	}
	
	/// <summary>
	/// Rebuilds layout values every frame so windows follow resolution changes, and advances the
	/// rotating round thumbnails.
	/// </summary>
	void Update ()
	{
		if(!turnMenuOff)
		{
			swapRoundScreens();
			widthMultiplyer = Screen.width/1280f;
			heightMultiplyer = Screen.height/1024f;
			
			
			// Both windows are 736 reference pixels wide and centred horizontally; on 1920x1080
			// the width is 1104 and x is 960 - 552 = 408. Reassigning them here also discards any
			// position GUI.Window returned last frame.
			fileWindow = new Rect(Screen.width/2 - (736f*widthMultiplyer)/2,385*heightMultiplyer,736f*widthMultiplyer,454f*heightMultiplyer);
			fileMenuWindow = new Rect(Screen.width/2 - (736f*widthMultiplyer)/2,306*heightMultiplyer,736f*widthMultiplyer,62f*heightMultiplyer);
			
			// Play is called each frame while the context stays at the load menu;
			// playSelectedSound switches the context, which ends these calls.
			if(ac.currentContext == SoundContext.LOADMENU)
			{
				ac.spotMusic["loadingMenu_bg"].Play();
			}
		}
		
	}
	
	/// <summary>
	/// Draws the background, logo and the centred picker frame and overlay, then the list window
	/// for the current game type, the header window, and the BACK and START buttons.
	/// </summary>
	void OnGUI()
	{
		if(!turnMenuOff)
		{
			GUI.skin = introSkin;
				
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),home_screen_background);
		
			GUI.DrawTexture(new Rect(0 + 66*widthMultiplyer,0 + 108*heightMultiplyer , logo.width*widthMultiplyer,logo.height*heightMultiplyer),logo);
			GUI.DrawTexture(new Rect(Screen.width/2 - (picker_foundation.width*widthMultiplyer)/2 ,Screen.height/2 - (picker_foundation.height*heightMultiplyer)/2,picker_foundation.width*widthMultiplyer,picker_foundation.height*heightMultiplyer),picker_foundation);
		
			GUI.DrawTexture(new Rect(Screen.width/2 - (picker_overlay.width*widthMultiplyer)/2 ,Screen.height/2 - (picker_overlay.height*heightMultiplyer)/2,picker_overlay.width*widthMultiplyer,picker_overlay.height*heightMultiplyer),picker_overlay);
		
			if(toggleGameTypeBool[0])
			{
				// The round-list type uses no modus, so all modus flags and the committed name are
				// cleared on every frame it is shown.
				fileWindow = GUI.Window(0,fileWindow, loadMapWindow,string.Empty);
				//reset mod
				for(int i = 0 ; i < modusBools.Count ; i++)
				{
					modusBools[i] = false;	
				}
				//reset mod content
				selectedModus = string.Empty;
				
				
			}
			// The modus list is drawn first; a chosen modus then draws its own list under the same
			// window id 0. Modus 0 opens the map picker, modus 1 the BO round list and modus 3 the
			// MM round list, matching the flags START sets for those indices.
			if(toggleGameTypeBool[1])
			{
				fileWindow = GUI.Window(0,fileWindow, loadMapWindow2,string.Empty);
				
			}
			//submodus01
			if(toggleGameTypeBool[1] && modusBools[0])
			{
				fileWindow = GUI.Window(0,fileWindow,loadMapWindow_custom01,string.Empty);
			}
			//submodus02
			if(toggleGameTypeBool[1] && modusBools[1])
			{
				fileWindow = GUI.Window(0,fileWindow,loadMapWindow_custom03,string.Empty);
			}
			//submodus03
			if(toggleGameTypeBool[1] && modusBools[3])
			{
				fileWindow = GUI.Window(0,fileWindow,loadMapWindow_custom02,string.Empty);
			}
		
			// Window id 1 is the header strip with the game-type and difficulty buttons, drawn on
			// every frame the menu is on.
			fileMenuWindow = GUI.Window(1,fileMenuWindow, loadMapMenu,string.Empty);
			
			// Switches the sound context to the main menu, fades the music, clears batScript's
			// launcher-sounds flag and loads the start scene.
			if(GUI.Button(new Rect(Screen.width/2 - 300*widthMultiplyer,Screen.height/2 + 400f*heightMultiplyer,100f*widthMultiplyer,25f*heightMultiplyer), "BACK"))
			{
				playSelectedSound(SoundContext.MAINMENU);
				batScript.launcherSoundsLoaded = false;
				Application.LoadLevel("start");
						
			}
			if(GUI.Button(new Rect(Screen.width/2 + 200*widthMultiplyer,Screen.height/2 + 400f*heightMultiplyer,100f*widthMultiplyer,25f*heightMultiplyer), "START"))
			{
				
				// Taken before any round maps are appended below, so it counts only maps queued by
				// hand in the map picker.
				batScript.customLenght = batScript.mapList.Count;
				batScript.scoreScript.playerScore = 0;
				batScript.scoreScript.fireMeter = 0;
				batScript.scoreScript.waterMeter = 0;
				batScript.scoreScript.airMeter = 0;
				batScript.scoreScript.earthMeter = 0;
				
				
				// Each modus branch is tested on its own, and a branch that does not apply plays
				// the unavailable sound from its else. Round-based modi need a round (x > 0) and
				// append that round's ten maps through conquestLoading.
				if(modusBools[1] && selectedRound.x > 0) 
				{
					conquestLoading((int)selectedRound.x);
					
					batScript.round = (int)selectedRound.x;
					batScript.breakusOutusModus = true;
					batScript.MidnightMadnessModus = false;
					batScript.infinityModus = false;
					batScript.conquestModus = false;
					
					selectedModus = modusName[1];
					
				}
				else ac.sfx["menu_unavailable"].Play();
				
				// Infinity needs no round; one map name is appended so the non-empty check below
				// lets the game start.
				if(modusBools[2])
				{
					batScript.infinityModus = true;
					batScript.conquestModus = false;
					batScript.breakusOutusModus = false;
					batScript.MidnightMadnessModus = false;
					
					selectedModus = modusName[2];
					//Add fake map to trick batscript in bypassing certain errors
					batScript.mapList.Add("Round01_01");
					
				}
				else ac.sfx["menu_unavailable"].Play();
				
				if(modusBools[3] && selectedRound.x > 0) 
				{
					conquestLoading((int)selectedRound.x);
					
					batScript.round = (int)selectedRound.x;
					
					batScript.MidnightMadnessModus = true;
					batScript.infinityModus = false;
					batScript.conquestModus = false;
					batScript.breakusOutusModus = false;
					
					selectedModus = modusName[3];
					
				}
				else ac.sfx["menu_unavailable"].Play();
				
				// Modus 0 plays the maps queued in the map picker, so only its name is recorded.
				if(modusBools[0])
				{
					selectedModus = modusName[0];
				}
				// The difficulty index the round was picked under, or 0 when no round is chosen.
				batScript.difficulty = (int)selectedRound.y;
				
				// conquestModus is set by the game-type 0 button in loadMapMenu; with a round
				// chosen, that round's ten maps are appended.
				if(batScript.conquestModus && selectedRound.x > 0) 
				{
					playSelectedSound(SoundContext.BUSTAMOVE);
					conquestLoading((int)selectedRound.x);
					
					batScript.round = (int)selectedRound.x;
					
					batScript.infinityModus = false;
					batScript.breakusOutusModus = false;
					batScript.MidnightMadnessModus = false;
				}
				else ac.sfx["menu_unavailable"].Play();
				
				// Nothing starts unless at least one map is queued. After OngameStart the
				// selection is reset and batScript.difficulty is overwritten with the header's
				// menuDiffInt.
				if(batScript.mapList.Count > 0)
				{
					playSelectedSound(SoundContext.BUSTAMOVE);
					turnMenuOff = true;
					batScript.OngameStart();
					selectedRound = new Vector2(0,0);
					batScript.difficulty = menuDiffInt;
				}
				
			}
		}
	}
	/// <summary>
	/// Header window with two game-type buttons side by side and a difficulty row. Changing the
	/// game type wipes the selection state here and in batScript, so no queued map or mode flag
	/// carries over from the other type.
	/// </summary>
	void loadMapMenu(int windowID)
	{
		
		GUI.skin = introSkin;
		
		float xPlus = 0f;	

		for(int a = 0; a < 2 ; a++)
		{
			// This edits the shared introSkin asset itself: the selected type's button takes the
			// hover background and the other the focused one, and the change persists for every
			// later draw using that skin.
			introSkin.button.normal.background = introSkin.button.focused.background;
			if(toggleGameTypeBool[a])
			{
				introSkin.button.normal.background = introSkin.button.hover.background;
				
			}
				
			if(GUI.Button(
				new Rect(45*widthMultiplyer + xPlus,28*heightMultiplyer,100*widthMultiplyer,25*heightMultiplyer),
				stringGameType[a],"button")
			)
			{
				//resets booleans
				for(int i = 0 ; i < 2 ; i++)
				{
					toggleGameTypeBool[i] = false;	
				}
				
				toggleGameTypeBool[a] = true;
				
				//resets values
				selectedRound = new Vector2(0,0);
				// Queued maps and every mode flag are cleared and difficulty is set to -1 before
				// the new type's own flag is applied.
				batScript.mapList.Clear();
				batScript.conquestModus = false;
				batScript.infinityModus = false;
				batScript.breakusOutusModus = false;
				batScript.MidnightMadnessModus = false;
				batScript.difficulty = -1;
				selectedModus = string.Empty;
				
				scrollPosition = new Vector2(0,0);
				
				
				
			
				// Only game type 0 runs as conquest; the modus type sets its mode flag at START
				// instead.
				if(a == 0)
				{					
					batScript.conquestModus = true;
				}
				else
				{
					batScript.conquestModus = false;
				}
				// Only modus slots 0 to 4 are cleared here; OnGUI and loadMapWindow2 clear the
				// whole list.
				modusBools[0] = false;
				
				modusBools[1] = false;
				modusBools[2] = false;
				modusBools[3] = false;
				modusBools[4] = false;
				
				ac.sfx["loadMenuSelect_pchDown"].Play();
			}
				
			// Keeps only this type marked and records it as the last pressed.
			if(toggleGameTypeBool[a])
			{
				lastGameTypeButton = a;
				for(int i = 0; i < 2 ; i++)
				{
					toggleGameTypeBool[i] = false;
					toggleGameTypeBool[a] = true;
				}
				
			}
			
			// Each game-type button sits 100 reference pixels right of the previous one.
			xPlus += 100*widthMultiplyer;
		}
		
		GUILayout.Space(30*widthMultiplyer);
		
		if(toggleGameTypeBool[0])
		{
			GUI.skin = introSkin;
			
			// Difficulty buttons sit at 300, 400 and 500 reference pixels; the chosen one is
			// tinted red and the others yellow, and GUI.color keeps the last tint for the rest of
			// this window.
			for(int i = 0; i < menuDiff.Length ; i++)
			{
				for(int a = 0 ; a < menuDiff.Length ; a++)
				{
					GUI.color = Color.yellow;
				}
				
				if(menuDiffInt == i)GUI.color = Color.red;
				if(GUI.Button(new Rect(300*widthMultiplyer + i*100*widthMultiplyer,28*heightMultiplyer,100*widthMultiplyer,25*heightMultiplyer),menuDiff[i],"textfield"))
				menuDiffInt = i;
			}
		}
			
		// The modus type shows the same difficulty row; loadMapWindow_custom02 reads menuDiffInt,
		// while loadMapWindow_custom03 takes difficulty from the section clicked.
		if(toggleGameTypeBool[1])
		{
			GUI.skin = introSkin;
			
			for(int i = 0; i < menuDiff.Length ; i++)
			{
				for(int a = 0 ; a < menuDiff.Length ; a++)
				{
					GUI.color = Color.yellow;
				}
				
				if(menuDiffInt == i)GUI.color = Color.red;
				if(GUI.Button(new Rect(300*widthMultiplyer + i*100*widthMultiplyer,28*heightMultiplyer,100*widthMultiplyer,25*heightMultiplyer),menuDiff[i],"textfield"))
				menuDiffInt = i;
			}
		}
		
		// In the modus type with nothing committed, the label text is empty and difficulty is held
		// at -1 on each call.
		if(toggleGameTypeBool[1]&&selectedModus == string.Empty)
		{
			
			GUI.skin = introSkin;
			GUI.Label(new Rect(xPlus + 80*widthMultiplyer,25*heightMultiplyer,400*widthMultiplyer,50*heightMultiplyer),selectedModus);
			batScript.difficulty = -1;
		}
		// While maps are queued in the modus type and the menu is still on, difficulty is likewise
		// held at -1 on each call.
		if(toggleGameTypeBool[1] && batScript.mapList.Count > 0 && !turnMenuOff)
		{
			
			GUI.skin = introSkin;
			batScript.difficulty = -1;
		}
		
	}
			
	/// <summary>
	/// Scrollable list of the ten rounds for the difficulty in menuDiffInt; clicking an unlocked
	/// row stores (round, difficulty) in selectedRound for START. The content is ten rows of 95
	/// scaled pixels.
	/// </summary>
	void loadMapWindow(int windowID)
	{
		
		GUI.skin = introSkin2;
		
		scrollPosition = GUI.BeginScrollView(new Rect(0,10,fileWindow.width ,fileWindow.height), scrollPosition, new Rect(0,0,0, 10 * (95f *heightMultiplyer)));
		
		GUI.skin = introSkin;
		float yPlus = 0.0f;
		
		if(menuDiffInt == 0)
		{
			for(int i = 1 ; i < 11 ; i++)
			{
				
				// Locked overrides selected, and selected overrides normal, because each later
				// assignment replaces the earlier one.
				introSkin.box.normal.background = buttonBackground;
						
				if(selectedRound == new Vector2(i,0)) introSkin.box.normal.background = buttonBackground_selected;
				if(unl_conquestRounds_Easy[i-1] == false) introSkin.box.normal.background = buttonBackground_locked;	
				
				
				// Rounds 1 and 2 show the rotating thumbnails from swapRoundScreens; later rounds
				// show the placeholder.
				GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
				
				// An empty-text button styled as box covers the whole row, so the thumbnail and
				// labels drawn over it act as one clickable tile.
				if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
				{
					if(unl_conquestRounds_Easy[i-1] == true)
					{
						ac.sfx["loadMenu_select"].Play();
	
						selectedRound = new Vector2(i,0);
					}
					else
					{
						ac.sfx["menu_unavailable"].Play();
						print("denied,round not unlocked yet");
						
					}
				}
				// Only rounds 1 and 2 get a title and info lines.
				if(i < 3)
				{
					GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: EASY","toggle");
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
				}
				// Rows are 90 tall on a 95 stride, so with heightMultiplyer 1 round 3 starts at y
				// 190.
				yPlus += 95f*heightMultiplyer;
				
			}
		}
		
		// Normal difficulty: checks the normal unlock flags and stores y = 1.
		if(menuDiffInt == 1)
		{
			for(int i = 1 ; i < 11 ; i++)
			{
				introSkin.box.normal.background = buttonBackground;
						
				if(selectedRound == new Vector2(i,1)) introSkin.box.normal.background = buttonBackground_selected;
				if(unl_conquestRounds_Normal[i-1] == false) introSkin.box.normal.background = buttonBackground_locked;	
				
				
				GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
				
				if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
				{
					if(unl_conquestRounds_Normal[i-1] == true)
					{
						ac.sfx["loadMenu_select"].Play();
						selectedRound = new Vector2(i,1);
					}
					else
					{
						ac.sfx["menu_unavailable"].Play();
						print("denied,round not unlocked yet");
					}
				}
				if(i < 3)
				{
					GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: NORMAL","toggle");
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
				}
				yPlus += 95f*heightMultiplyer;
				
			}
		}
		// Hard difficulty: checks the hard unlock flags and stores y = 2.
		if(menuDiffInt == 2)
		{
			for(int i = 1 ; i < 11 ; i++)
			{
				introSkin.box.normal.background = buttonBackground;
						
				if(selectedRound == new Vector2(i,2)) introSkin.box.normal.background = buttonBackground_selected;
				if(unl_conquestRounds_Hard[i-1] == false) introSkin.box.normal.background = buttonBackground_locked;	
				
				GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
				
				if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
				{
					if(unl_conquestRounds_Hard[i-1] == true)
					{
						ac.sfx["loadMenu_select"].Play();
						selectedRound = new Vector2(i,2);
					}
					else
					{
						ac.sfx["menu_unavailable"].Play();
						print("denied,round not unlocked yet");
					}
				}
				if(i < 3)
				{
					GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: HARD","toggle");
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
				}
				yPlus += 95f*heightMultiplyer;
				
			}
		}
		
		
		GUI.EndScrollView();
		
		
	}
	/// <summary>
	/// Lists every modus; clicking an unlocked one makes it the only true entry in modusBools,
	/// which OnGUI then uses to open its sub-list. The content height is fixed at 30 rows whatever
	/// modusName.Count is.
	/// </summary>
	void loadMapWindow2(int windowID)
	{
		
		GUI.skin = introSkin;
			
		scrollPosition = GUI.BeginScrollView(new Rect(0,10,fileWindow.width ,fileWindow.height), scrollPosition, new Rect(0,0,0, 30 * (95f *heightMultiplyer)));
		
		float yPlus = 0.0f;
		
		// modusName.Count drives the loop, so the three texture arrays, unl_modus and modusBools
		// need at least that many entries.
		for(int i = 0 ; i < modusName.Count ; i++)
		{
			
			introSkin.box.normal.background = modus_buttonBackground_normal[i];
			if(modusBools[i])
					introSkin.box.normal.background = modus_buttonBackground_selected[i];	
					
			if(unl_modus[i] == false) introSkin.box.normal.background = modus_buttonBackground_locked[i];	
			
			// The tooltip uses the zero-based row index, so row 2 reads Finish Round 2.
			if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),
				new GUIContent(string.Empty,"Finish Round " + i + " to unlock this Modus"),"box"))
			{
				if(unl_modus[i] == true )
				{
					for(int a = 0 ; a < modusBools.Count ; a++)
					{
						modusBools[a] = false;
					}
					
					modusBools[i] = true;
					ac.sfx["loadMenu_select"].Play();
				}
				else
				{
					ac.sfx["menu_unavailable"].Play();
					print("denied,modus not unlocked yet");
				}
			}
			
			
			GUI.Label(new Rect(215*widthMultiplyer,yPlus + 10f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer),modusName[i]);
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 45f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), 
				modusInfo[i],"toggle");
			
			
			yPlus += 95f*heightMultiplyer;
		}
		
		
		GUI.EndScrollView();
		
	}
	
	//LECTURE
	void loadMapWindow_custom01(int windowID)
	{
		
		// Map picker for modus 0: one row per loaded map, and clicking an unlocked row toggles
		// that map's asset name in batScript.mapList, so START plays the picked maps in the order
		// they were added.
		GUI.skin = introSkin2;
		
		// Content height grows with the number of loaded maps.
		scrollPosition = GUI.BeginScrollView(new Rect(0,10,fileWindow.width ,fileWindow.height), scrollPosition, new Rect(0,0,0, rawMaps.Length * (95f *heightMultiplyer)));
		
		GUI.skin = introSkin;
		float yPlus = 0.0f;
		
		for(int i = 0 ; i < rawMaps.Length; i++)
		{
			GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),mapScreen[i]);
			introSkin.box.normal.background = buttonBackground;
			
			// A map already queued shows the selected background; locked still overrides it.
			if(batScript.mapList.Contains(rawMaps[i].name)) 
				introSkin.box.normal.background = buttonBackground_selected;
			if(unl_conquestMaps[i] == false) introSkin.box.normal.background = buttonBackground_locked;	
			
			if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
			{
				if(unl_conquestMaps[i] == true )
				{
					ac.sfx["loadMenu_select"].Play();
					// The break ends the row loop right after a toggle, so rows below are skipped
					// for that frame only; EndScrollView still runs after the loop.
					if(batScript.mapList.Contains(rawMaps[i].name) == false)
					{
						batScript.mapList.Add(rawMaps[i].name);
						break;
					}
					else if(batScript.mapList.Contains(rawMaps[i].name) == true)
					{
						batScript.mapList.Remove(rawMaps[i].name);
						break;
					}
				}
				else
				{
					ac.sfx["menu_unavailable"].Play();
					print("denied,map not unlocked yet");
				}
			}
			// The map title uses introSkin2 while the author and sphere lines switch back to
			// introSkin.
			GUI.skin = introSkin2;
			GUI.Label(new Rect(215*widthMultiplyer,yPlus + 8f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer),mapName[i]);
			GUI.skin = introSkin;
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Materialized by: " + mapAuthor[i],"toggle");
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of spheres: " + mapSphereAmount[i],"toggle");
			
			yPlus += 95f*heightMultiplyer;
		}
		
		
		GUI.EndScrollView();
		
	}
	//BULLIT TRAIN
	void loadMapWindow_custom02(int windowID)
	{
		
		// Round list for modus 3, which START runs with the MM flag: the same layout and selection
		// as loadMapWindow, but with the MM backgrounds and MM unlock flags, filtered by
		// menuDiffInt.
		GUI.skin = introSkin2;
		
		scrollPosition = GUI.BeginScrollView(new Rect(0,10,fileWindow.width ,fileWindow.height), scrollPosition, new Rect(0,0,0, 10 * (95f *heightMultiplyer)));
		
		GUI.skin = introSkin;
		float yPlus = 0.0f;
		
		if(menuDiffInt == 0)
		{
			for(int i = 1 ; i < 11 ; i++)
			{
				
				introSkin.box.normal.background = buttonBackgroundMM;
						
				if(selectedRound == new Vector2(i,0)) introSkin.box.normal.background = buttonBackground_selectedMM;
				if(unl_conquestRounds_EasyMM[i-1] == false) introSkin.box.normal.background = buttonBackground_lockedMM;	
				
				
				GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
				
				if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
				{
					if(unl_conquestRounds_EasyMM[i-1] == true)
					{
						ac.sfx["loadMenu_select"].Play();
						selectedRound = new Vector2(i,0);
					}
					else
					{
						ac.sfx["menu_unavailable"].Play();
						print("denied,round not unlocked yet");
					}
				}
				if(i < 3)
				{
					GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: EASY","toggle");
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
				}
				yPlus += 95f*heightMultiplyer;
				
			}
		}
		
		if(menuDiffInt == 1)
		{
			for(int i = 1 ; i < 11 ; i++)
			{
				introSkin.box.normal.background = buttonBackgroundMM;
						
				if(selectedRound == new Vector2(i,1)) introSkin.box.normal.background = buttonBackground_selectedMM;
				if(unl_conquestRounds_NormalMM[i-1] == false) introSkin.box.normal.background = buttonBackground_lockedMM;	
				
				
				GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
				
				if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
				{
					if(unl_conquestRounds_NormalMM[i-1] == true)
					{
						ac.sfx["loadMenu_select"].Play();
						selectedRound = new Vector2(i,1);
					}
					else
					{
						ac.sfx["menu_unavailable"].Play();
						print("denied,round not unlocked yet");
					}
				}
				if(i < 3)
				{
					GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: NORMAL","toggle");
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
				}
				yPlus += 95f*heightMultiplyer;
				
			}
		}
		if(menuDiffInt == 2)
		{
			for(int i = 1 ; i < 11 ; i++)
			{
				introSkin.box.normal.background = buttonBackgroundMM;
						
				if(selectedRound == new Vector2(i,2)) introSkin.box.normal.background = buttonBackground_selectedMM;
				if(unl_conquestRounds_HardMM[i-1] == false) introSkin.box.normal.background = buttonBackground_lockedMM;	
				
				GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
				
				if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
				{
					if(unl_conquestRounds_HardMM[i-1] == true)
					{
						ac.sfx["loadMenu_select"].Play();
						selectedRound = new Vector2(i,2);
					}
					else
					{
						ac.sfx["menu_unavailable"].Play();
						print("denied,round not unlocked yet");
					}
				}
				if(i < 3)
				{
					GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: HARD","toggle");
					GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
				}
				yPlus += 95f*heightMultiplyer;
				
			}
		}
		
		
		GUI.EndScrollView();
		
		
	}
	
	
	//FIRE BLADE
	void loadMapWindow_custom03(int windowID)
	{
		// Round list for modus 1, which START runs with the BO flag. All three difficulties are
		// stacked in one scroll view, easy rounds 1 to 10 first, then normal, then hard, so the
		// difficulty comes from the section clicked. The 30 rows match the 30-row content height.
		GUI.skin = introSkin;
		
		scrollPosition = GUI.BeginScrollView(new Rect(0,10,fileWindow.width ,fileWindow.height), scrollPosition, new Rect(0,0,0, 30 * (95f *heightMultiplyer)));
		
		float yPlus = 0.0f;
		
		//easy
		for(int i = 1 ; i < 11 ; i++)
		{
			
			introSkin.box.normal.background = buttonBackgroundBO;
					
			if(selectedRound == new Vector2(i,0)) introSkin.box.normal.background = buttonBackground_selectedBO;
			if(unl_conquestRounds_EasyBO[i-1] == false) introSkin.box.normal.background = buttonBackground_lockedBO;	
			
			GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
			
			if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
			{
				if(unl_conquestRounds_EasyBO[i-1] == true)
				{
					ac.sfx["loadMenu_select"].Play();
					selectedRound = new Vector2(i,0);
				}
				else
				{
					ac.sfx["menu_unavailable"].Play();
					print("denied,round not unlocked yet");
				}
			}
			
			// Unlike the other round lists, every row here gets its title and info lines.
			GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: EASY","toggle");
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
			
			yPlus += 95f*heightMultiplyer;
			
		}
		//normal
		for(int i = 1 ; i < 11 ; i++)
		{
			// The normal section starts ten rows down, so with heightMultiplyer 1 its round 1
			// begins at y 950.
			introSkin.box.normal.background = buttonBackgroundBO;
					
			if(selectedRound == new Vector2(i,1)) introSkin.box.normal.background = buttonBackground_selectedBO;
			if(unl_conquestRounds_NormalBO[i-1] == false) introSkin.box.normal.background = buttonBackground_lockedBO;	
			
			
			GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
			
			if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
			{
				if(unl_conquestRounds_NormalBO[i-1] == true)
				{
					ac.sfx["loadMenu_select"].Play();
					selectedRound = new Vector2(i,1);
				}
				else
				{
					ac.sfx["menu_unavailable"].Play();
					print("denied,round not unlocked yet");
				}
			}
			
			GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: NORMAL","toggle");
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
			
			yPlus += 95f*heightMultiplyer;
			
		}
		//hard
		for(int i = 1 ; i < 11 ; i++)
		{
			introSkin.box.normal.background = buttonBackgroundBO;
					
			if(selectedRound == new Vector2(i,2)) introSkin.box.normal.background = buttonBackground_selectedBO;
			if(unl_conquestRounds_HardBO[i-1] == false) introSkin.box.normal.background = buttonBackground_lockedBO;	
			
			GUI.DrawTexture(new Rect(89f*widthMultiplyer,yPlus + 5f*heightMultiplyer,81f*widthMultiplyer,81f*heightMultiplyer),roundScreen[i-1]);
			
			if(GUI.Button(new Rect(fileWindow.width/2 - (645*widthMultiplyer)/2,yPlus, 645*widthMultiplyer, 90*heightMultiplyer),string.Empty,"box"))
			{
				if(unl_conquestRounds_HardBO[i-1] == true)
				{
					ac.sfx["loadMenu_select"].Play();
					selectedRound = new Vector2(i,2);
				}
				else
				{
					ac.sfx["menu_unavailable"].Play();
					print("denied,round not unlocked yet");
				}
			}
			
			GUI.Label(new Rect(215*widthMultiplyer,yPlus + 5f*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Round" + i);
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 35F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Difficulty: HARD","toggle");
			GUI.Label(new Rect(200*widthMultiplyer,yPlus + 60F*heightMultiplyer,645*widthMultiplyer,90*heightMultiplyer), "Amount of maps: 10 ","toggle");
			
			yPlus += 95f*heightMultiplyer;
			
		}
		
		
		GUI.EndScrollView();
	}
	
	
	
	//-------------------------------------------------DISPLAY ROUND SCREEN SHOT-------------------------------------------
	void swapRoundScreens()
	{
		// Steps the thumbnails of rounds 1 and 2 about once per second through a ten-step cycle;
		// after 3.7 s the index is 3, so round 1 shows mapScreen[3] and round 2 shows
		// mapScreen[13].
		int_map += Time.deltaTime;
		// When the integer part reaches 10 the counter restarts at exactly 0, dropping the
		// fractional remainder.
		if((int)int_map > 9)
		{
			int_map = 0;
		}
		
		int currentIndex = (int)int_map;
		
		for(int i = 0 ; i < 2 ; i++)
		{
			
			// Reads up to mapScreen[19], so at least 20 maps must be loaded.
			roundScreen[i] = mapScreen[currentIndex + 10*i];
			
		}	
	}
	
	void getMapInfo(string _lvl,int mapNr)
	{
	}
	/// <summary>
	/// Fills the name, author, sphere count and track data of map mapNr from its text, whose fields
	/// are separated by '@': piece 1 author, 2 name, 3 sphere count, 4 track data.
	/// </summary>
	void getConquestMapInfo(int mapNr)
	{
		TextAsset _lvl = (TextAsset)rawMaps[mapNr]; 
		
		
		string lvl = _lvl.text;
		
		string[] mData = lvl.Split('@');
		
		mapAuthor[mapNr] = mData.Length > 1 ? mData[1] : string.Empty;
		mapTrackData[mapNr] = mData.Length > 4 ? mData[4] : string.Empty;
		
		//Format mapname "Demo_world_mapname"
		string[] mapString = rawMaps[mapNr].name.Split('o');
		// The asset name is split at each 'o', and the piece after the first is split at '_';
		// Demo03_07 gives Dem and 03_07, then 03 and 07, shown as 03 : 07. The name must contain
		// an 'o' with an '_' after it for these indexes to exist.
		string[] theMapName = mapString[1].Split('_');
		
		// Fewer than five pieces gets a placeholder title, zero spheres and a fixed author string;
		// author and track data above already fall back to empty when the text is short.
		if(mData.Length < 5)
		{
			mapName[mapNr] = theMapName[0] + " : " + theMapName[1] + " - No Name Selected Yet";
			mapSphereAmount[mapNr] = 0;
			mapAuthor[mapNr] = "Example Studio";
		}
		else
		{
			mapName[mapNr] = theMapName[0] + " : " + theMapName[1] + " - " + mData[2];
			// int.Parse throws a FormatException if piece 3 is not a plain integer.
			mapSphereAmount[mapNr] = int.Parse(mData[3]);
		}
		
	}
	
	/// <summary>
	/// Appends the ten stage names of a round to batScript.mapList without clearing it, padding
	/// round and stage to two digits; round 3 yields Demo03_01 through Demo03_10.
	/// </summary>
	void conquestLoading(int round)
	{
		//convert round to string
		string roundstring = string.Empty;
		// Rounds above 10 match neither branch and leave the round part empty.
		if(round < 10)	
			roundstring = "0" + round.ToString();
		if(round == 10) 
			roundstring = round.ToString();
		
		for(int i = 1 ; i < 11 ; i++)
		{
			string stageString = string.Empty;
			if(i < 10)
				stageString = "0" + i.ToString();
			if(i == 10)
				stageString = i.ToString();
			
			batScript.mapList.Add("Demo"+roundstring+"_"+stageString);
		}
		
		
	}
	//------------------------INIT-FUNC----------------------
	void init_unlockables()
	{
		//firstCheck MAPS
		if(PlayerPrefs.HasKey("_ul_m") == false)
		{
			//1 first map unlocked | 0 locked
			string mapString = "1|";
			// The first run writes one unlocked map followed by 99 locked ones; the trailing '|'
			// makes Split return 101 pieces, the last one empty.
			for(int i = 1 ; i < 100 ; i++ )
			{
				mapString += "0|";
			}
			PlayerPrefs.SetString("_ul_m",mapString);
		}
		//Load MAPS
		string prefStringLoad_m = PlayerPrefs.GetString("_ul_m");
		// Each stored value is a '|'-separated list where only the exact piece 1 counts as
		// unlocked; the list's inspector-set Count drives the loop and must not exceed the number
		// of pieces.
		string[] stringSplit_m = prefStringLoad_m.Split('|');
		for(int i = 0 ; i < unl_conquestMaps.Count ; i++)
		{
			if(stringSplit_m[i] =="1") unl_conquestMaps[i] = true;
			else unl_conquestMaps[i] = false;
			
		}
		
		//first Check ROUNDS
		if(PlayerPrefs.HasKey("_ul_rE") == false || PlayerPrefs.HasKey("_ul_rN") == false || PlayerPrefs.HasKey("_ul_rH") == false)
		{
			// If any of the three round keys is missing, all three are rewritten to round 1
			// unlocked and rounds 2 to 10 locked, replacing any values already stored.
			string prefString_e = "1|";
			string prefString_n = "1|";
			string prefString_h = "1|";
			
			for(int i = 1 ; i < 10 ; i++ )
			{
				prefString_e += "0|";
				prefString_n += "0|";
				prefString_h += "0|";
			}
			PlayerPrefs.SetString("_ul_rE",prefString_e);
			PlayerPrefs.SetString("_ul_rN",prefString_n);
			PlayerPrefs.SetString("_ul_rH",prefString_h);
		}
		//Load ROUNDS
		string prefStringLoad_e = PlayerPrefs.GetString("_ul_rE");
		string prefStringLoad_n = PlayerPrefs.GetString("_ul_rN");
		string prefStringLoad_h = PlayerPrefs.GetString("_ul_rH");
		
		string[] stringSplit_e = prefStringLoad_e.Split('|');
		string[] stringSplit_n = prefStringLoad_n.Split('|');
		string[] stringSplit_h = prefStringLoad_h.Split('|');
		
		// The easy list's Count bounds all three lists, so the normal and hard lists need at least
		// as many entries, and each stored string at least as many pieces.
		for(int i = 0 ; i < unl_conquestRounds_Easy.Count ; i++)
		{
			if(stringSplit_e[i] =="1") unl_conquestRounds_Easy[i] = true;
			else unl_conquestRounds_Easy[i] = false;
			
			if(stringSplit_n[i] =="1") unl_conquestRounds_Normal[i] = true;
			else unl_conquestRounds_Normal[i] = false;
			
			if(stringSplit_h[i] =="1") unl_conquestRounds_Hard[i] = true;
			else unl_conquestRounds_Hard[i] = false;
			
		}
		//------------------------_NEW--MODUS UNLOCKABLE SYSTEM------------------
		//first check MODUS AVAILABEL
		if(PlayerPrefs.HasKey("_ul_ms") == false)
		{
			//1 first modus unlocked | 0 locked
			string mapString = "1|";
			// Default modus string: the first of 30 entries unlocked.
			for(int i = 1 ; i < 30 ; i++ )
			{
				mapString += "0|";
			}
			PlayerPrefs.SetString("_ul_ms",mapString);
		}
		
		//---MODUS
		string prefStringLoad_ms = PlayerPrefs.GetString("_ul_ms");
		string[] stringSplit_ms = prefStringLoad_ms.Split('|');
		for(int i = 0 ; i < unl_modus.Count ; i++)
		{
			if(stringSplit_ms[i] =="1") unl_modus[i] = true;
			else unl_modus[i] = false;
		}
		
		//Load ROUNDS Midnight Madness
		
		if(PlayerPrefs.HasKey("_ul_rEMM") == false || PlayerPrefs.HasKey("_ul_rNMM") == false || PlayerPrefs.HasKey("_ul_rHMM") == false)
		{
			// Same defaults and same all-three reset rule as the plain rounds, under the MM keys.
			string prefString_e = "1|";
			string prefString_n = "1|";
			string prefString_h = "1|";
			
			for(int i = 1 ; i < 10 ; i++ )
			{
				prefString_e += "0|";
				prefString_n += "0|";
				prefString_h += "0|";
			}
			PlayerPrefs.SetString("_ul_rEMM",prefString_e);
			PlayerPrefs.SetString("_ul_rNMM",prefString_n);
			PlayerPrefs.SetString("_ul_rHMM",prefString_h);
		}
		string prefStringLoad_e_MM = PlayerPrefs.GetString("_ul_rEMM");
		string prefStringLoad_n_MM = PlayerPrefs.GetString("_ul_rNMM");
		string prefStringLoad_h_MM = PlayerPrefs.GetString("_ul_rHMM");
		
		string[] stringSplit_e_MM = prefStringLoad_e_MM.Split('|');
		string[] stringSplit_n_MM = prefStringLoad_n_MM.Split('|');
		string[] stringSplit_h_MM = prefStringLoad_h_MM.Split('|');
		// The easy MM list's Count bounds all three MM lists.
		for(int i = 0 ; i < unl_conquestRounds_EasyMM.Count ; i++)
		{
			if(stringSplit_e_MM[i] =="1") unl_conquestRounds_EasyMM[i] = true;
			else unl_conquestRounds_EasyMM[i] = false;
			
			if(stringSplit_n_MM[i] =="1") unl_conquestRounds_NormalMM[i] = true;
			else unl_conquestRounds_NormalMM[i] = false;
			
			if(stringSplit_h_MM[i] =="1") unl_conquestRounds_HardMM[i] = true;
			else unl_conquestRounds_HardMM[i] = false;
			
		}
		//ROUNDS Breakus
		if(PlayerPrefs.HasKey("_ul_rEBO") == false || PlayerPrefs.HasKey("_ul_rNBO") == false || PlayerPrefs.HasKey("_ul_rHBO") == false)
		{
			// Same defaults and reset rule again, under the BO keys.
			string prefString_e = "1|";
			string prefString_n = "1|";
			string prefString_h = "1|";
			
			for(int i = 1 ; i < 10 ; i++ )
			{
				prefString_e += "0|";
				prefString_n += "0|";
				prefString_h += "0|";
			}
			PlayerPrefs.SetString("_ul_rEBO",prefString_e);
			PlayerPrefs.SetString("_ul_rNBO",prefString_n);
			PlayerPrefs.SetString("_ul_rHBO",prefString_h);
		}
		string prefStringLoad_e_BO = PlayerPrefs.GetString("_ul_rEBO");
		string prefStringLoad_n_BO = PlayerPrefs.GetString("_ul_rNBO");
		string prefStringLoad_h_BO = PlayerPrefs.GetString("_ul_rHBO");
		
		string[] stringSplit_e_BO = prefStringLoad_e_BO.Split('|');
		string[] stringSplit_n_BO = prefStringLoad_n_BO.Split('|');
		string[] stringSplit_h_BO = prefStringLoad_h_BO.Split('|');
		// The easy BO list's Count bounds all three BO lists.
		for(int i = 0 ; i < unl_conquestRounds_EasyBO.Count ; i++)
		{
			if(stringSplit_e_BO[i] =="1") unl_conquestRounds_EasyBO[i] = true;
			else unl_conquestRounds_EasyBO[i] = false;
			
			if(stringSplit_n_BO[i] =="1") unl_conquestRounds_NormalBO[i] = true;
			else unl_conquestRounds_NormalBO[i] = false;
			
			if(stringSplit_h_BO[i] =="1") unl_conquestRounds_HardBO[i] = true;
			else unl_conquestRounds_HardBO[i] = false;
			
		}
	}
	//------------------------MAP-SCREENSHOTS----------------
	void conquest_ScreenShotThumb(int mapNr)
	{
		// Relies on rawScreens holding a texture at the same index as the map.
		Texture2D screenShot = (Texture2D)rawScreens[mapNr]; 
		
		mapScreen[mapNr] = screenShot;
	}
	
	//------------------------SOUNDS---------------------
	void playSelectedSound(SoundContext sc)
	{
		// Changing the context ends Update's per-frame music calls; then the confirm sound plays
		// and the background track fades out with a duration argument of 10.
		ac.currentContext = sc;
		
		ac.sfx["loadMenu_startBack"].Play();
		ac.mixer.Fade(FadeType.FADEOUT, ac.spotMusic["loadingMenu_bg"], 10);
	}
}
