using UnityEngine;
public class spawnscript : MonoBehaviour {
	public Transform playerPrefab;
	GameObject ourBat;// tag the bat with launcher 
	bat batScript;
	// Use this for initialization
	void Start () {
		ourBat = GameObject.FindWithTag("launcher");
		batScript = ourBat.GetComponent<bat>();
		
	}

	void OnServerInitialized(){
		//BROADCASTS TO ALL CLIENTS! NO INSTANTATIONS ON SERVER! ZOMG!
		Spawnplayer ("server");
	}
	
	void OnConnectedToServer(){
		//BROADCASTS TO ALL CLIENTS! NO INSTANTATIONS ON SERVER! ZOMG!
		Spawnplayer ("client");
	}
	void Spawnplayer(string who){
		Transform ourPlayer = Network.Instantiate(playerPrefab, ourBat.transform.position, ourBat.transform.rotation, 0) as Transform;
		ourPlayer.name =who+"-bat";
		ourPlayer.tag=who;
		
	}
	
	void OnPlayerDisconnected (NetworkPlayer player) {
	  Debug.Log("Clean up after player " + player);
	  Network.RemoveRPCs(player);
	  Network.DestroyPlayerObjects(player);
	}
	
	/// <summary>
	/// Raises the disconnected from server event.
	/// </summary>
	/// <param name='info'>
	/// Info.
	/// </param>
		void OnDisconnectedFromServer(NetworkDisconnection info) {
		  Debug.Log("Clean up a bit after server quit");
		  Network.RemoveRPCs( Network.player );
		  Network.DestroyPlayerObjects( Network.player );
		  Application.LoadLevel( Application.loadedLevel );
}
}
