/*
 * Bridges the web page and the game: RequestAccessToken asks the page for a token, and the page's
 * reply is stored and announced through ReceivedAccessToken.
 */
using UnityEngine;
using System;

public class BrowserHook : MonoBehaviour
{	
	public string accessToken;

	public event EventHandler ReceivedAccessToken;
		
	// This function is called from the web browser.
	private void ReceiveAccessToken(string token)
	{
		this.accessToken = token;

		if(ReceivedAccessToken != null)
		{
			ReceivedAccessToken(this, EventArgs.Empty);
		}
	}

	public void RequestAccessToken()
	{
		Application.ExternalCall("GetAccessToken");
	}
}
