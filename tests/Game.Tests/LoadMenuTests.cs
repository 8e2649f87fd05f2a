using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// J7: the load menu of "singlePlay 1".
public class LoadMenuTests
{
	[Fact]
	public void TheMenuListsTheMapsAndStartsRoundOne()
	{
		Stage.Fresh();
		batSingleplay bat = Arena.Build();
		Host.Frames(2);
		Assert.Equal(20, Arena.Menu.rawMaps.Length);
		Assert.Equal("01 : 01 - First Ring", Arena.Menu.mapName[0]);
		Assert.Equal("02 : 10 - Last Stand", Arena.Menu.mapName[19]);
		Assert.Equal("Demo02_10", Arena.Menu.mapScreen[19].name);
		Assert.Equal("1|0|0|0|0|0|0|0|0|0|", PlayerPrefs.GetString("_ul_rE"));

		Arena.StartRound("Easy", 1);

		Assert.True(Arena.Menu.turnMenuOff);
		Assert.Equal(Enumerable.Range(1, 10).Select(i => "Demo01_" + i.ToString("00")), bat.mapList);
		Assert.Equal(1, bat.round);
		Assert.Equal(0, bat.difficulty);
		Assert.Equal(6, bat.balloonlist.Count);
		Assert.Equal("Round 1 - Map 1", bat.name_Round.text);
		Assert.Empty(Host.Exceptions);
	}
}
