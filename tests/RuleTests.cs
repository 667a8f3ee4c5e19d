/*
 * Checks two rules directly against a fresh Host with console output discarded: erasing near
 * points splits a line, and an invalid mode leaves the previous one in place.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Rules that the game's features rest on.
/// </summary>
public class RuleTests
{
	readonly Host host;

	public RuleTests()
	{
		Console.SetOut(new StringWriter());
		host = new Host();
	}

	[Fact]
	public void ReselectorsGradientsSplitsALineAroundTheErasedStretch()
	{
		LineRenderHandler line = UnityEngine.Object.Instantiate(liquidHandler.Instance.lineRenderPrefab, liquidHandler.Instance.WallRect).GetComponent<LineRenderHandler>();
		line.Initialized(new Material { name = "m" }, false);
		line.lr.positionCount = 5;
		float[] xs = { 0, 1, 5, 6, 10 };
		for (int i = 0; i < xs.Length; i++)
			line.lr.SetPosition(i, new Vector3(xs[i], 0));
		// An erase at 100,100 with reach 1 touches no point, so the line stays whole.
		line.ReselectorsGradients(100, 100, 1);
		Assert.Contains("| lines [m 0,0 1,0 5,0 6,0 10,0] |", host.Run("frames 1"));
		// Erasing around 5.5,0 takes out the points at 5 and 6, which leaves the stretch from 0 to
		// 1 and the lone point 10.
		line.ReselectorsGradients(5.5f, 0, 1);
		line.ReselectorsGradients(5.5f, 0, 1);
		Assert.Contains("| lines [m 0,0 1,0] [m 10,0] |", host.Run("frames 1"));
	}

	[Fact]
	public void SetTypeInGameKeepsThePreviousModeWhenItThrows()
	{
		liquidHandler.Instance.SetTypeInGame(typeGame.sand, 3);
		// The invalid mode throws, yet the mode, its number and the moved object all stay those of
		// sand 3.
		Assert.Throws<ArgumentOutOfRangeException>(() => liquidHandler.Instance.SetTypeInGame((typeGame)9));
		Assert.StartsWith("mode sand 3 |", host.Run("frames 1"));
		Assert.Equal(liquidHandler.Instance.spawnerSand.gameObject, liquidHandler.Instance.NeedMoveObject);
	}
}
