/*
 * Hands game statistics to the Kongregate page that hosts the game, which submits them.
 */
using UnityEngine;

public static class Kongregate
{
	public static void SubmitStat(string statName, int value)
	{
		Application.ExternalCall("kongregate.stats.submit", statName, value);
	}
}
