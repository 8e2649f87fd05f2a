/*
 * Builds the single-player scene with Arena.Build and drives its load menu with clicks and
 * Arena.StartRound. The checks cover the map names and screens read from the demo files, and the
 * unlock strings kept in PlayerPrefs under _ul_r plus a difficulty letter. They also cover the
 * batSingleplay state that a started round leaves. Each test begins with Stage.Fresh, so the only
 * saved unlocks and files are the ones it writes. Two frames let the menu load before any click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The load menu of "singlePlay 1".
public class LoadMenuTests
{
	[Fact]
	public void TheMenuListsTheMapsAndStartsRoundOne()
	{
		Stage.Fresh();
		batSingleplay bat = Arena.Build();
		Host.Frames(2);
		// Twenty maps, ten per round. Index 19 is round 2 map 10, listed as "02 : 10" with screen
		// Demo02_10.
		Assert.Equal(20, Arena.Menu.rawMaps.Length);
		Assert.Equal("01 : 01 - First Ring", Arena.Menu.mapName[0]);
		Assert.Equal("02 : 10 - Last Stand", Arena.Menu.mapName[19]);
		Assert.Equal("Demo02_10", Arena.Menu.mapScreen[19].name);
		// The Easy unlock string when none was saved: only round 1 is open.
		Assert.Equal("1|0|0|0|0|0|0|0|0|0|", PlayerPrefs.GetString("_ul_rE"));

		Arena.StartRound("Easy", 1);

		Assert.True(Arena.Menu.turnMenuOff);
		// Round one's list runs from Demo01_01 to Demo01_10, and Easy maps to difficulty 0.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => "Demo01_" + i.ToString("00")), bat.mapList);
		Assert.Equal(1, bat.round);
		Assert.Equal(0, bat.difficulty);
		Assert.Equal(6, bat.balloonlist.Count);
		Assert.Equal("Round 1 - Map 1", bat.name_Round.text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ALockedRoundAndStartWithNothingChosenAreRefusedAndBackLeadsHome()
	{
		Stage.Fresh();
		batSingleplay bat = Arena.Build();
		Host.Frames(2);
		// Entry 1 is round 2, which is locked, so the selection stays at (0, 0).
		Arena.ClickEntry(1);
		Assert.Equal(new Vector2(0, 0), Arena.Menu.selectedRound);
		Assert.Contains("menu_unavailable", Host.Played);
		Host.Played.Clear();
		Host.RunSeconds(0.2f);

		// START with nothing chosen is refused and fills no map list.
		Host.ClickButton("START");
		Assert.Contains("menu_unavailable", Host.Played);
		Assert.False(Arena.Menu.turnMenuOff);
		Assert.Empty(bat.mapList);

		Host.ClickButton("BACK");
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Equal(SoundContext.MAINMENU, AudioController.Instance.currentContext);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SavedUnlocksOpenTheirRoundsAndAMapWithoutANameIsListedAsSuch()
	{
		Stage.Fresh();
		PlayerPrefs.SetString("_ul_rE", "1|0|0|0|0|0|0|0|0|0|");
		PlayerPrefs.SetString("_ul_rN", "1|1|0|0|0|0|0|0|0|0|");
		PlayerPrefs.SetString("_ul_rH", "1|0|0|0|0|0|0|0|0|0|");
		// One ball and no "@" part in the file, so the menu lists it as "No Name Selected Yet". It
		// sits at index 12: round 2 map 3, 10 + 2.
		System.IO.File.WriteAllText(System.IO.Path.Combine(Stage.Data, "resources", "demo", "Demo02_03.txt"), "&3#-1.9#90");
		batSingleplay bat = Arena.Build();
		Host.Frames(2);
		Assert.Equal("02 : 03 - No Name Selected Yet", Arena.Menu.mapName[12]);
		// The second flag of the Normal string opens Normal round 2, while Easy round 2 stays
		// locked.
		Assert.True(Arena.Menu.unl_conquestRounds_Normal[1]);
		Assert.False(Arena.Menu.unl_conquestRounds_Easy[1]);

		Arena.StartRound("Normal", 2);

		Assert.Equal(Enumerable.Range(1, 10).Select(i => "Demo02_" + i.ToString("00")), bat.mapList);
		Assert.Equal(1, bat.difficulty);
		Assert.Equal(2, bat.round);
		Assert.Equal("Round 2 - Map 1", bat.name_Round.text);
		Assert.Equal("Normal", bat.name_Diff.text);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TheModusListRefusesLockedEntriesAndStartsACustomRoundOfPickedMaps()
	{
		Stage.Fresh();
		batSingleplay bat = Arena.Build();
		Host.Frames(2);
		Host.ClickButton("Modus");
		Arena.ClickEntry(2); // Infinity, locked
		Assert.Contains("menu_unavailable", Host.Played);
		Arena.ClickEntry(0); // Custom Round: its map list takes the modus list's place
		Host.RunSeconds(0.2f);
		Host.Played.Clear();
		Arena.ClickEntry(1); // map 2, locked
		Assert.Contains("menu_unavailable", Host.Played);
		Arena.ClickEntry(0);
		// Only the picked map goes into the list.
		Assert.Equal(new[] { "Demo01_01" }, bat.mapList);

		Host.ClickButton("START");

		Assert.True(Arena.Menu.turnMenuOff);
		// A custom round runs outside conquest and is titled "Custom Round".
		Assert.False(bat.conquestModus);
		Assert.Equal("Custom Round - Map 1", bat.name_Round.text);
		Assert.Equal(6, bat.balloonlist.Count);
		Assert.Empty(Host.Exceptions);
	}
}
