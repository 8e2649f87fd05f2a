using System;
using System.Collections;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using System.IO;

using UnityEngine;
using LitJson;

public class elementus_editor : MonoBehaviour {
	
	public GameObject centerPoint;
	public GameObject placers;
	public GameObject[] balloonsArray;
	public List<GameObject> balloonlist;
	public LayerMask lLayer;
	public LayerMask llLayer;
	string lvlName = "no map loaded";
	bool loadMapBool;
	bool saveMapBool;
	bool clearMapBool;
	bool testMapBool;
	bool exitBool;
	bool getfiles;
	bool gravityOn = true;
	int confirmBox = -1;
	string confirmString = "Are you sure ?";	
	public bool[] colorsLeft;
	string editfilename;
	string gravity = "on";
	Rect fileWindow;
	FileInfo[] fileInfo;
	Vector2 scrollPosition;
	FileInfo selectedFile;
	Rect popUpRect;
	bool mapEdited = false;
	string mapFullname = "My Map";
	string temp_mapFullname = string.Empty;
	string Author = "Sample Author";
	string mapTracnName = "trackName";
	string difficulty_s = "Easy";
	public Camera screenShotCamera;
	public Camera mainCamera;
	bool makeScreenShot;
	public RenderTexture screenShotRenderTExture;
	string url;
	Texture2D mapScreenShot;
	public Texture2D noScreenShot;
	string mapname;
	int mapSphereAmount;
	public int lvl2load;
	int difficulty;
	DirectoryInfo info;
	string lvl;

	// Use this for initialization
	void Start () {	
		scrollPosition = new Vector2(600,400);		
		mapScreenShot = new Texture2D(256,256);
		url = "file://" + Application.dataPath + "/resources/demo/";
		Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
		info = new DirectoryInfo(Application.dataPath + "/resources/demo/");
		StartCoroutine("makeScreensOfAll");
	}

	// Update is called once per frame
	void Update () {
		
		fileWindow = new Rect(Screen.width/2-300, Screen.height/2-250, 600, 500);
		popUpRect = new Rect(Screen.width/2-100, Screen.height/2-40, 200, 50);		
		if (getfiles) {	
			fileInfo = info.GetFiles("*.txt");
		}
		
		if (!saveMapBool && !loadMapBool) {
			
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit rayhit;
			if (Physics.Raycast(ray, out rayhit, 500, llLayer)) {
				if (Input.GetMouseButtonDown(1)) {
					mapEdited = true;
					Destroy(rayhit.collider.gameObject); 
				}
			}		
			if (Physics.Raycast(ray, out rayhit, 500, llLayer)) {
				if (Input.GetMouseButtonDown(0)) {
					mapEdited = true;					
					rayhit.collider.gameObject.rigidbody.isKinematic = false;
					print(rayhit.collider.gameObject.name);
				}
			}	
			
			if (Physics.Raycast(ray, out rayhit, 500, lLayer)) {
				if (Input.GetMouseButtonDown(0)) {
					mapEdited = true;
					int d =  int.Parse(rayhit.collider.gameObject.name);
					GameObject b = Instantiate(balloonsArray[d], rayhit.collider.transform.position, rayhit.collider.transform.rotation) as GameObject;
					b.name = balloonsArray[d].name;
					if (!gravityOn) {
						b.rigidbody.mass = 0.9f;
					}
				}
			}	
		}		
	}
	
	
	void OnGUI() {
		if (!makeScreenShot ) {
			if (confirmBox == 0) {
				popUpRect = GUILayout.Window(0, popUpRect, DoMyPopUp, confirmString);
			}
			
			GUILayout.BeginArea(new Rect(Screen.width-205,5,200,200));
			
		 	if (loadMapBool) {	
				fileWindow = GUI.Window(1, fileWindow, loadMapWindow, "Load Map");
			}
		 	if (saveMapBool) {
				fileWindow = GUI.Window(1, fileWindow, saveMapWindow, "Save Map");
			}		
			
			
			GUILayout.BeginVertical();
			if (!mapEdited) {
				mapFullname = GUILayout.TextField(mapFullname, 35, "box");
			}
		
			if (mapEdited) {		
				GUILayout.Box(lvlName+"*");
			}
		
			if (GUILayout.Button("Load Map") && !saveMapBool && !loadMapBool && !clearMapBool && !testMapBool && !exitBool) {		
				loadMapBool = true;
				getfiles = true;
			}
			if (GUILayout.Button("Save Map") && !saveMapBool && !loadMapBool && !clearMapBool && !testMapBool && !exitBool) {		
				saveMapBool = true;
				getfiles = true;
				editfilename = lvlName;
			}
		
			if (GUILayout.Button("Gravity: " + gravity) && !saveMapBool && !loadMapBool && !clearMapBool && !testMapBool && !exitBool) {	
				swarpGravity();
			}			
			
			if (GUILayout.Button("Clear Map") && !saveMapBool && !loadMapBool && !clearMapBool && !testMapBool && !exitBool) {     
				if (mapEdited) {
					clearMapBool = true;
					confirmString = "Not saved yet. Are you sure ?";
					confirmBox = 0;
				}
				if (!mapEdited) {
					clearMap();
					gravityOn = false;
					swarpGravity();
					clearMapBool = false;					
				}
			}
			if (GUILayout.Button("Test Map") && !saveMapBool && !loadMapBool && !clearMapBool && !testMapBool && !exitBool) {	
				if (mapEdited) {
					testMapBool = true;
					confirmString = "Not saved yet. Are you sure ?";
					confirmBox = 0;
				}
				if (!mapEdited) {
					saveLevelMap("editor map.elementus");
					if (balloonlist.Count > 0) {
						Application.LoadLevel("lvl1");
					}
				}
			}
			if (GUILayout.Button("Exit") && !saveMapBool && !loadMapBool && !clearMapBool && !testMapBool && !exitBool) {	
				if (mapEdited) {
					exitBool = true;
					confirmString = "Not saved yet. Are you sure ?";
					confirmBox = 0;
				}
				if (!mapEdited) {
					Application.LoadLevel("start");
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();	
		}		
	}
	
	IEnumerator ScreenShotThumb( string mapname ) {
		if (System.IO.File.Exists(Application.dataPath + "/resources/demo/" + mapname)) {
			string full_url = url + mapname;
			WWW www = new WWW(full_url);
			while(!www.isDone) {
				yield return www;
				mapScreenShot = www.texture;
			}
		} else {
			mapScreenShot = noScreenShot;
		}
	}
	
	void swarpGravity() {
		GameObject[] dball_water = GameObject.FindGameObjectsWithTag("ball-water");
		GameObject[] dball_fire = GameObject.FindGameObjectsWithTag("ball-fire");
		GameObject[] dball_gold = GameObject.FindGameObjectsWithTag("ball-gold");
		GameObject[] dball_air = GameObject.FindGameObjectsWithTag("ball-air");
		GameObject[] dball_earth = GameObject.FindGameObjectsWithTag("ball-earth");
		GameObject[] dball_silver = GameObject.FindGameObjectsWithTag("ball-silver");
		GameObject[] dball_copper = GameObject.FindGameObjectsWithTag("ball-copper");
		GameObject[] dball_black = GameObject.FindGameObjectsWithTag("ball-black");
		
		List<GameObject> sbilookat = new List<GameObject>(dball_water.Length+dball_fire.Length+dball_gold.Length+dball_air.Length+dball_earth.Length+dball_silver.Length+dball_copper.Length+dball_black.Length);
		
		sbilookat.AddRange(dball_water);
		sbilookat.AddRange(dball_fire);
		sbilookat.AddRange(dball_gold);
		sbilookat.AddRange(dball_air);
		sbilookat.AddRange(dball_earth);
		sbilookat.AddRange(dball_silver);
		sbilookat.AddRange(dball_copper);
		sbilookat.AddRange(dball_black);
		
		
		if (!gravityOn ) {
			
			foreach (GameObject aa in sbilookat) {
				aa.rigidbody.mass = 1;
			}
			gravity = "on";
			gravityOn = true;
		} else {
			if (gravityOn) {
				foreach (GameObject aa in sbilookat) {
					aa.rigidbody.mass = 0.9f;
				}
				gravity = "off";
				gravityOn = false;
			}
		}		
	}
	
	void clearMap() {		
		
		GameObject[] dball_water = GameObject.FindGameObjectsWithTag("ball-water");
		GameObject[] dball_fire = GameObject.FindGameObjectsWithTag("ball-fire");
		GameObject[] dball_gold = GameObject.FindGameObjectsWithTag("ball-gold");
		GameObject[] dball_air = GameObject.FindGameObjectsWithTag("ball-air");
		GameObject[] dball_earth = GameObject.FindGameObjectsWithTag("ball-earth");
		GameObject[] dball_silver = GameObject.FindGameObjectsWithTag("ball-silver");
		GameObject[] dball_copper = GameObject.FindGameObjectsWithTag("ball-copper");
		GameObject[] dball_black = GameObject.FindGameObjectsWithTag("ball-black");
		
		List<GameObject> ball = new List<GameObject>(dball_water.Length+dball_fire.Length+dball_gold.Length+dball_air.Length+dball_earth.Length+dball_silver.Length+dball_copper.Length+dball_black.Length);
		
		ball.AddRange(dball_water);
		ball.AddRange(dball_fire);
		ball.AddRange(dball_gold);
		ball.AddRange(dball_air);
		ball.AddRange(dball_earth);
		ball.AddRange(dball_silver);
		ball.AddRange(dball_copper);
		ball.AddRange(dball_black);
		
		foreach (GameObject ba in ball) {
			Destroy(ba);
		}
	}
	
	void loadMapWindow ( int windowID ) {
		
		string file_str = "select a map to load";
		GUILayout.BeginHorizontal("box");
		GUILayout.Space(100);
		
		if ( (selectedFile != null) ) {
			GUILayout.Box(mapScreenShot, GUILayout.Width(128), GUILayout.Height(128));
			GUILayout.BeginVertical();
			GUILayout.Box(string.Empty, GUILayout.Width(242), GUILayout.Height(128));
			GUILayout.BeginArea(new Rect(250, 20, 235, 150));
			GUILayout.Box(editfilename);
			GUILayout.Space(15);
			GUILayout.Label("Author: " + Author);
			GUILayout.Label("Mapname: " + temp_mapFullname);
			GUILayout.Label("Spheres: "+ mapSphereAmount);
			GUILayout.EndArea();
			GUILayout.EndVertical();	
		} else {
			GUILayout.Label(string.Empty, GUILayout.Width(250), GUILayout.Height(128));	
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal("box");
		GUILayout.Space(100);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(375)); 
		
		foreach (FileInfo bi in fileInfo) {
			if (GUILayout.Button(bi.Name)) {	
				selectedFile = bi;				
				editfilename = selectedFile.Name;
				string dat_map = editfilename.Replace("txt", "png");
				StartCoroutine("ScreenShotThumb", dat_map);
				getMapInfo(bi.Name);
			}
			if (selectedFile != null) {			
				file_str = selectedFile.Name;
			}
		}
		GUILayout.EndScrollView();
		GUILayout.EndHorizontal();	
		
		if (GUILayout.Button("Load") && selectedFile != null) {
			if (!mapEdited) {
				loadMapBool = false;
				getfiles = false;
				clearMap();
				loadLevelCustomMap(file_str);
				lvlName = file_str;
				mapEdited = false;
				mapFullname = temp_mapFullname;
			}
			if (mapEdited) {
				confirmString = "Not saved yet. Are you sure ?";
				confirmBox = 0;
			}
		}
		if (GUILayout.Button("cancel")) {		
			loadMapBool = false;
			getfiles = false;
		}
		GUI.DragWindow();
	}
	
	void saveMapWindow ( int windowID ) {
		
		if (editfilename == "no map loaded") {
			editfilename = "enter your mapname to save";
		}
		
		GUILayout.BeginHorizontal("box");
		GUILayout.Space(100);
		
		if ( (selectedFile != null) ) {	
			GUILayout.Box(mapScreenShot, GUILayout.Width(128), GUILayout.Height(128));
			GUILayout.BeginVertical();
			GUILayout.Box(string.Empty, GUILayout.Width(242), GUILayout.Height(128));
			GUILayout.BeginArea(new Rect(250, 20, 235, 150));
			editfilename = GUILayout.TextField(editfilename, 35, "box");		
			GUILayout.Space(15);
			GUILayout.Label("Author: " + Author);
			GUILayout.Label("Mapname: " + temp_mapFullname);
			GUILayout.Label("Spheres: "+ mapSphereAmount);
			GUILayout.EndArea();
			GUILayout.EndVertical();	
		} else {
			GUILayout.Label(string.Empty, GUILayout.Width(250), GUILayout.Height(128));	
		}		
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal("box");
		GUILayout.Space(100);
		scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(375)); 
		foreach (FileInfo bi in fileInfo) {
			if (GUILayout.Button(bi.Name)) {
				GUI.SetNextControlName("f");
				GUI.FocusControl("f");
				selectedFile = bi;				
				editfilename = selectedFile.Name;
				string renameMap = editfilename.Replace("txt", "png");
				StartCoroutine("ScreenShotThumb", renameMap);
				getMapInfo(bi.Name);
			}
		}
		GUILayout.EndScrollView();
		GUILayout.EndHorizontal();			
		
		if (GUILayout.Button("save") ) {	
			
			if (System.IO.File.Exists(Application.dataPath + "/resources/demo/" + editfilename) || System.IO.File.Exists(Application.dataPath + "/resources/demo/" + editfilename + ".txt")) {
				confirmString = "File exists - Overwrite ?";
				confirmBox = 0; //ask about overwrite
			} 
			if (!System.IO.File.Exists(Application.dataPath + "/resources/demo/" + editfilename) && !System.IO.File.Exists(Application.dataPath + "/resources/demo/" + editfilename + ".txt") && editfilename != "enter your mapname to save") {		
				if (!editfilename.Contains(".txt")) {
					editfilename += ".txt";
				}
				saveLevelMap(editfilename);
				getfiles = false;
				lvlName = editfilename;			
				mapEdited = false;
				saveMapBool = false;
				getfiles = false;
				StartCoroutine("makeScreen", editfilename);
		}
			
		}
		if (confirmBox == 1) {//use confirmed			
			if (!editfilename.Contains(".txt")) {
				editfilename += ".txt";
			}
			saveLevelMap(editfilename);		
			confirmBox = -1;			
			lvlName = editfilename;			
			mapEdited = false;
			saveMapBool = false;
			getfiles = false;
			StartCoroutine("makeScreen", editfilename);			
		}
		
		if (GUILayout.Button("cancel"))
		{
			saveMapBool = false;
			getfiles = false;
			if (!System.IO.File.Exists(Application.dataPath + "/resources/demo/" + editfilename)) {
				editfilename = "no map loaded";
			}
		}

		GUI.DragWindow();
	}
	
	void DoMyPopUp (int windowID) {
		
		GUI.FocusWindow(0);
		GUI.BringWindowToFront(0);
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("  Yes  ") &&  Input.GetMouseButtonUp(0)) {
			confirmBox = 1;
			if (loadMapBool) {
				clearMap();
				loadMapBool = false;
				getfiles = false;
				loadLevelCustomMap(selectedFile.Name);
				lvlName = selectedFile.Name;
				mapEdited = false;
				confirmBox = -1;	
			}
			if (clearMapBool) {
				print("clearing");
				clearMap();
				gravityOn = false;
				swarpGravity();
				confirmBox = -1;
				clearMapBool = false;				
			}
			if (testMapBool) {
				saveLevelMap("editor map.elementus");
				if (balloonlist.Count > 0) {
					Application.LoadLevel("lvl1");
				}
				confirmBox = -1;
				testMapBool = false;
			}
			if (exitBool) {
				Application.LoadLevel("start");
			}
		}
		if (GUILayout.Button("Cancel") && Input.GetMouseButtonUp(0)) {
			confirmBox = 2;
			clearMapBool = false;
			testMapBool = false;
			exitBool = false;
		}
		GUILayout.EndHorizontal();
	}

	#region screenshot Thumb
	IEnumerator makeScreensOfAll() {
		foreach (FileInfo fi in info.GetFiles("*.txt")) {
			yield return StartCoroutine("makeScreen", fi.Name);
		}
	}
	
	IEnumerator makeScreen( string mapname ) {
		yield return new WaitForEndOfFrame();
		screenShotCamera.enabled = true;
		mainCamera.enabled = false;
		makeScreenShot = true;
		yield return new WaitForEndOfFrame();
		string screenshotname = mapname.Replace("txt","png");
		Texture2D tex = new Texture2D(screenShotCamera.targetTexture.width, screenShotCamera.targetTexture.height, TextureFormat.RGB24, false);
		#if !UNITY_WEBPLAYER			
		DontDestroyOnLoad(tex);
		RenderTexture.active = screenShotCamera.targetTexture;
		tex.ReadPixels(screenShotCamera.pixelRect, 0, 0);
		tex.Apply();					
		byte[] bytes = tex.EncodeToPNG();
		File.WriteAllBytes(Application.dataPath + "/resources/demo/" + screenshotname, bytes);
		Destroy(tex);		
		#endif
		yield return new WaitForSeconds (0.00001f);
		screenShotCamera.enabled = false;
		mainCamera.enabled = true;
		makeScreenShot = false;
	}
	#endregion
	
	void getBalls() {
		
		balloonlist.Clear();
		
		GameObject[] dball_water = GameObject.FindGameObjectsWithTag("ball-water");
		GameObject[] dball_fire = GameObject.FindGameObjectsWithTag("ball-fire");
		GameObject[] dball_gold = GameObject.FindGameObjectsWithTag("ball-gold");
		GameObject[] dball_air = GameObject.FindGameObjectsWithTag("ball-air");
		GameObject[] dball_earth = GameObject.FindGameObjectsWithTag("ball-earth");
		GameObject[] dball_silver = GameObject.FindGameObjectsWithTag("ball-silver");
		GameObject[] dball_copper = GameObject.FindGameObjectsWithTag("ball-copper");
		GameObject[] dball_black = GameObject.FindGameObjectsWithTag("ball-black");
		
		List<GameObject> ball = new List<GameObject>(dball_water.Length+dball_fire.Length+dball_gold.Length+dball_air.Length+dball_earth.Length+dball_silver.Length+dball_copper.Length+dball_black.Length);
		
		ball.AddRange(dball_water);
		ball.AddRange(dball_fire);
		ball.AddRange(dball_gold);
		ball.AddRange(dball_air);
		ball.AddRange(dball_earth);
		ball.AddRange(dball_silver);
		ball.AddRange(dball_copper);
		ball.AddRange(dball_black);
		
		foreach (GameObject ba in ball) {
			balloonlist.Add(ba);
		}
		
	}
	
	void saveLevelMap( string _lvl ) {
		
		balloonlist.Clear();
		_lvl = _lvl.Replace("elementus", "txt");
		lvl = Application.dataPath + "/resources/demo/" + _lvl;
		GameObject[] dball_water = GameObject.FindGameObjectsWithTag("ball-water");
		GameObject[] dball_fire = GameObject.FindGameObjectsWithTag("ball-fire");
		GameObject[] dball_gold = GameObject.FindGameObjectsWithTag("ball-gold");
		GameObject[] dball_air = GameObject.FindGameObjectsWithTag("ball-air");
		GameObject[] dball_earth = GameObject.FindGameObjectsWithTag("ball-earth");
		GameObject[] dball_silver = GameObject.FindGameObjectsWithTag("ball-silver");
		GameObject[] dball_copper = GameObject.FindGameObjectsWithTag("ball-copper");
		GameObject[] dball_black = GameObject.FindGameObjectsWithTag("ball-black");
		
		List<GameObject> ball = new List<GameObject>(dball_water.Length+dball_fire.Length+dball_gold.Length+dball_air.Length+dball_earth.Length+dball_silver.Length+dball_copper.Length+dball_black.Length);
		
		ball.AddRange(dball_water);
		ball.AddRange(dball_fire);
		ball.AddRange(dball_gold);
		ball.AddRange(dball_air);
		ball.AddRange(dball_earth);
		ball.AddRange(dball_silver);
		ball.AddRange(dball_copper);
		ball.AddRange(dball_black);
		
		foreach (GameObject ba in ball) {
			balloonlist.Add(ba);
		}
		
		string lines = string.Empty;
		foreach (GameObject _balls in balloonlist) {
			lines += "&"+ _balls.name +"#"+ _balls.transform.position.x + "#" + _balls.transform.position.y;
		}		
		lines += "@"+ Author +"@"+ mapFullname + "@" + balloonlist.Count + "@trackName@";
		StreamWriter writer = new StreamWriter(lvl);
		writer.WriteLine(lines);
		writer.Close();
	}	
	
	void loadLevelCustomMap( string _lvl ) {
		lvl = Application.dataPath + "/resources/demo/" + _lvl;
		
		string lines = string.Empty;
		if (System.IO.File.Exists(lvl)) {
			try {
				StreamReader reader = new StreamReader(lvl);
				lines = reader.ReadLine();
				reader.Close();
			}catch(System.Exception e) {
				print("The file could not be read:");
				print(e.Message);
			}
		}

		string[] lines_divider;
		lines_divider = lines.Split('@');
		Author = lines_divider[1];
		mapFullname = lines_divider[2];
		mapTracnName = lines_divider[4];	
		string[] ball_divider;
		ball_divider = lines_divider[0].Split('&');
		foreach (string ba in ball_divider) {
			if (ba != string.Empty) {
				string[] balls_list;
				balls_list = ba.Split('#');
				print( balls_list[0]+"-"+balls_list[1]+"-"+balls_list[2] );
				int ballnr = int.Parse( balls_list[0] );
				GameObject b = Instantiate(balloonsArray[ballnr], new Vector3( float.Parse(balls_list[1]), float.Parse(balls_list[2]), 2), centerPoint.transform.rotation) as GameObject;
				b.name = balloonsArray[ballnr].name;
				balloonlist.Add(b);
			}
		}
	}
	
	void getMapInfo( string _lvl ) {
		lvl = Application.dataPath + "/resources/demo/" + _lvl;
		
		string lines = string.Empty;
		if (System.IO.File.Exists(lvl)) {
			try {
				StreamReader reader = new StreamReader(lvl);
				lines = reader.ReadLine();
				reader.Close();
			}catch(System.Exception e) {
				print("The file could not be read:");
				print(e.Message);
			}
		}

		string[] lines_divider;
		lines_divider = lines.Split('@');
		Author = lines_divider.Length > 1 ? lines_divider[1] : string.Empty;
		if ( lines_divider.Length < 5 ) {
			temp_mapFullname = "old map without name";
			mapSphereAmount = -1;
		} else {
			temp_mapFullname = lines_divider[2];
			mapSphereAmount = int.Parse(lines_divider[3]);
		}	
	}
}
