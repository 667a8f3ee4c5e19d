using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/SCOPE.md, each on a fresh start of the scene the example builds,
/// driven by the commands a player types.
/// </summary>
public class JobTests
{
	readonly StringWriter log = new StringWriter();
	readonly Host host;

	public JobTests()
	{
		Console.SetOut(log);
		host = new Host();
	}

	string Run(params string[] lines) => lines.Select(host.Run).ToList().Last();

	static Sprite Shown(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Image>().sprite;

	[Fact]
	public void StartWakesTheSceneInWaterMode()
	{
		settingsHandler sh = settingsHandler.Instance;
		Assert.Equal(3, sh.wallrect.children.Count);
		Assert.Equal(3, sh.colorRect.children.Count);
		Assert.Equal(sh.typeSelectorsList[0].selected, sh.typeSelectorsList[0].thisImage.sprite);
		Assert.Equal(GlobalStats.GlobalObserver.observ.spBackfrounds[0], Shown("background"));
		Assert.Equal("mode water 0 | panels  | particles 0 | lines  | dots 0 | gravity 0,-9 | tilt off | popup closed", host.State());
	}

	[Fact]
	public void SettingsButtonOpensAndClosesTheMainPanel()
	{
		Assert.Contains("| panels main |", Run("tap settings"));
		Assert.Equal(settingsHandler.Instance.selected, Shown("settings"));
		Assert.Contains("| panels main,mode |", Run("tap WaterOrSaandType"));
		Assert.Contains("| panels  |", Run("tap settings"));
		Assert.Equal(settingsHandler.Instance.statical, Shown("settings"));
		Assert.Equal(3, log.ToString().Split("sound: click").Length - 1);
	}

	[Fact]
	public void ModeSelectorSetsTheType()
	{
		Assert.StartsWith("mode sand 0 |", Run("tap settings", "tap WaterOrSaandType", "tap sand"));
		Assert.Equal(typeGame.sand, settingsHandler.Instance.ActualTypeGame);
		Assert.Equal(settingsHandler.Instance.typeSelectorsList[1].selected, Shown("sand"));
	}
}
