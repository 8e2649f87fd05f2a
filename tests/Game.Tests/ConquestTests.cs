using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// J8: conquest play.
public class ConquestTests
{
	// Three linked air balls round the core and a black one that hangs on them alone.
	const string AirAndBlack = "&3#-1.9#90&3#-1.025#90.5&3#-1.025#91.5&7#-1.025#89.5@Tester@Hang@4@trackName@";

	static batSingleplay Play(string difficulty, string firstMap)
	{
		Stage.Fresh();
		if (firstMap != null) File.WriteAllText(Path.Combine(Stage.Data, "resources", "demo", "Demo01_01.txt"), firstMap);
		batSingleplay bat = Arena.Build();
		Arena.StartRound(difficulty, 1);
		Host.RunSeconds(10.2f); // the first map's two hints
		return bat;
	}

	static float Angle(GameObject go)
	{
		Vector3 d = go.transform.position - Arena.Core;
		return (float)(System.Math.Atan2(d.y, d.x) * 180 / System.Math.PI);
	}

	[Fact]
	public void AShotLinksThreeOfItsColourPopsThemDropsTheLooseBallAndClearsTheMap()
	{
		batSingleplay bat = Play("Easy", AirAndBlack);
		GameObject black = bat.balloonlist[3];
		float start = Angle(bat.gameObject);
		Host.Hold("left");
		Host.Frames(10);
		Host.Release("left");
		Host.Frames(40);
		float turned = Angle(bat.gameObject);
		Assert.True(turned < start - 10);
		Host.SetAxis("MouseLeft", 0.25f);
		Host.Frames(10);
		Host.SetAxis("MouseLeft", 0);
		Host.Frames(2);
		Assert.True(Angle(bat.gameObject) > turned + 10);

		Assert.Equal("air (Instance)", bat.balloonBlower.renderer.material.name);
		Host.Tap("space");
		Host.Frame();
		GameObject shot = bat.lastBalloon;
		Assert.Equal("ball-air", shot.tag);
		Assert.True(Host.RunUntil(() => shot.rigidbody.isKinematic, 3));
		Assert.Equal(Arena.Slot(0, -2), shot.transform.position);
		Assert.Equal("placer", shot.transform.parent.tag);

		Assert.True(Host.RunUntil(() => !black, 3));
		Assert.True(Host.RunUntil(() => bat.levelComplete, 3));
		Assert.Contains("pop_generic_v4", Host.Played);
		Host.RunSeconds(1);
		Assert.Equal(200, Arena.Score.playerScore); // 4 linked, 5 in the chain with the dropped one
		Assert.Equal(4, Arena.Score.airMeter);

		Assert.True(bat.guiComplete.enabled);
		int bonus = (int)((100 - bat.tijd) * 500);
		Assert.Equal("BONUS : " + bonus, bat.guiBonus.text);
		Assert.Equal("new map unlocked", bat.guiAchievement1.text);
		Assert.Equal("Metal Crown", bat.guiAchievement2.text);
		Assert.StartsWith("1|1|0|", PlayerPrefs.GetString("_ul_m"));
		Assert.True(Host.RunUntil(() => bat.guiGetReady.material.color.a > 0.2f, 20));
		Assert.Equal("SCORE : " + (200 + bonus), bat.guiScore.text);
		Host.Tap("space");
		Host.Frame();
		Assert.Equal("Round 1 - Map 2", bat.name_Round.text);
		Assert.Equal(6, bat.balloonlist.Count);
		Assert.Empty(Host.Exceptions);
	}
}
