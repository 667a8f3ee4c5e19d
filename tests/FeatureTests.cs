/*
 * Drives the game through a Host with typed commands such as taps, touches, frame steps and tilts.
 * It checks three things: the state line the Host returns, the scene's singletons and sprites, and
 * the console log that sound, ad, share and error messages are written to. Each test gets its own
 * Host and StringWriter from the constructor, so the log holds only that test's output. Tests run
 * one at a time because console redirection and the static Instance objects are shared across the
 * whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a feature of the game, each on a fresh start of the scene the example builds,
/// driven by the commands a player types.
/// </summary>
public class FeatureTests
{
	/// <summary>
	/// Collects everything written to the console during one test, and assertions search it for
	/// sound, ad, share and error lines.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	readonly Host host;

	public FeatureTests()
	{
		// Redirected before the Host is created, so anything written while the scene starts is
		// captured as well.
		Console.SetOut(log);
		host = new Host();
	}

	/// <summary>
	/// ToList makes every command run in order, because Last over a Select of an array may evaluate
	/// only the final element; the state after the last command is returned.
	/// </summary>
	string Run(params string[] lines) => lines.Select(host.Run).ToList().Last();

	/// <summary>
	/// Reads the sprite that the UI Image on the named object currently shows.
	/// </summary>
	static Sprite Shown(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Image>().sprite;

	[Fact]
	public void StartWakesTheSceneInWaterMode()
	{
		settingsHandler sh = settingsHandler.Instance;
		Assert.Equal(3, sh.wallrect.children.Count);
		Assert.Equal(3, sh.colorRect.children.Count);
		Assert.Equal(sh.typeSelectorsList[0].selected, sh.typeSelectorsList[0].thisImage.sprite);
		Assert.Equal(GlobalStats.GlobalObserver.observ.spBackfrounds[0], Shown("background"));
		// The state line separates these with bars: the mode with its number, open panels,
		// particles by colour, lines with their points, dots, gravity, tilt and popup.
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
		// Splitting on the marker and subtracting one counts its occurrences, here one click per
		// tap.
		Assert.Equal(3, log.ToString().Split("sound: click").Length - 1);
	}

	[Fact]
	public void ModeSelectorSetsTheType()
	{
		Assert.StartsWith("mode sand 0 |", Run("tap settings", "tap WaterOrSaandType", "tap sand"));
		Assert.Equal(typeGame.sand, settingsHandler.Instance.ActualTypeGame);
		Assert.Equal(settingsHandler.Instance.typeSelectorsList[1].selected, Shown("sand"));
	}

	[Fact]
	public void WaterFollowsTheFingerWhileItIsDown()
	{
		Assert.Contains("| particles 1 blue:1 |", Run("down 100 100"));
		Assert.Contains("| particles 3 blue:3 |", Run("move 200 150", "frames 1"));
		Assert.Equal(new Vector3(200, 150), liquidHandler.Instance.Spawner.transform.position);
		// The count stays at 3 over three frames after release, so spawning stops with the finger.
		Assert.Contains("| particles 3 blue:3 |", Run("up", "frames 3"));
	}

	[Fact]
	public void SandIsDrawnWithTheSandSpawner()
	{
		Run("tap settings", "tap WaterOrSaandType", "tap sand");
		Assert.Contains("| particles 2 blue:2 |", Run("down 100 100", "move 300 50"));
		Assert.Equal(new Vector3(300, 50), liquidHandler.Instance.spawnerSand.transform.position);
		// The water spawner is left where it was while sand is drawn.
		Assert.NotEqual(new Vector3(300, 50), liquidHandler.Instance.Spawner.transform.position);
	}

	[Fact]
	public void ColourCellColoursWhatIsDrawnNext()
	{
		Run("tap settings", "tap selectColorPP", "tap selectColorPP2");
		// Only the third colour cell shows its selected sprite, and particles drawn afterwards are
		// red.
		Assert.Equal(new[] { false, false, true }, settingsHandler.Instance.colorRect.children.Select(c => c.GetComponent<setSelectedImage>().img.sprite == c.GetComponent<setSelectedImage>().selected));
		Assert.Contains("| particles 2 red:2 |", Run("down 100 100", "frames 1"));
	}

	[Fact]
	public void WallCellDrawsALineAndDotsInItsWall()
	{
		Run("tap settings", "tap SelectWallPP", "tap SelectWallPP1");
		Assert.Contains("| lines [wall1 100,300] | dots 1 wall1 |", Run("down 100 300"));
		Assert.Contains("| dots 1 wall1 |", Run("move 110 300")); // closer than minDistance
		// After a frame the line holds all three points, while only the far move adds a second
		// dot.
		Assert.Contains("| lines [wall1 100,300 110,300 200,300] | dots 2 wall1 |", Run("frames 1", "move 200 300", "frames 1"));
		Assert.Contains("| lines [wall1 100,300 110,300 200,300] |", Run("up", "frames 4"));
	}

	[Fact]
	public void LockedWallOpensThePopupUntilTheAdIsWatched()
	{
		Run("tap settings", "tap SelectWallPP");
		// The third wall cell is locked, so tapping it opens the popup and the mode stays wall 0.
		Assert.StartsWith("mode wall 0 | panels main,wall | particles 0 | lines  | dots 0 | gravity 0,-9 | tilt off | popup open", Run("tap SelectWallPP2"));
		Assert.EndsWith("popup closed", Run("tap closeButton"));
		// Watching the ad logs a rewarded video request and leaves the mode alone; the next tap on
		// the same cell selects wall 2.
		Assert.StartsWith("mode wall 0 |", Run("tap SelectWallPP2", "tap adButton"));
		Assert.Contains("ad: rewardedVideo", log.ToString());
		Assert.StartsWith("mode wall 2 |", Run("tap SelectWallPP2"));
	}

	[Fact]
	public void EraserRemovesWhatIsUnderIt()
	{
		// Leaves water particles at 150,500 and 300,300; the next line draws one wall0 line
		// through 50,500, 150,500 and 250,500.
		Run("down 150 500", "up", "down 300 300", "up");
		Run("tap settings", "tap SelectWallPP", "down 50 500", "move 150 500", "frames 1", "move 250 500", "frames 1", "up");
		liquidHandler.Instance.gameObject.SetActive(false);
		liquidHandler.Instance.gameObject.SetActive(true); // the popup's events reach it again
		Run("tap settings", "tap deletePointPP");
		// Pressing the eraser at 150,500 removes the particle and the wall point there, which
		// splits the line into two single-point lines.
		Assert.Contains("| particles 1 blue:1 | lines [wall0 50,500] [wall0 250,500] | dots 2 wall0 |", Run("down 150 500"));
		Assert.Equal(new Vector3(150, 500), liquidHandler.Instance.DeleteObject.transform.position);
		Assert.Contains("| particles 1 blue:1 |", Run("up", "move 300 300", "frames 1"));
		// Releasing parks the eraser at 2000,2000, so the move to 300,300 erases nothing.
		Assert.Equal(new Vector3(2000, 2000), liquidHandler.Instance.DeleteObject.transform.position);
	}

	[Fact]
	public void ClearAllRemovesEverything()
	{
		Run("tap settings", "tap SelectWallPP", "down 50 500", "move 150 500", "up", "down 100 100", "up");
		Run("tap settings", "tap deletePointPP", "down 50 500", "up", "tap settings");
		Assert.Contains("| particles 0 | lines  | dots 0 |", Run("tap clearAllPP"));
		Assert.Empty(liquidHandler.Instance.objList);
		Assert.Contains("sound: clear", log.ToString());
	}

	[Fact]
	public void GravityFollowsTheTiltInTiltMode()
	{
		Run("tap settings", "tap accelerationPP");
		Assert.Equal(GameObject.Find("accelerationPP").GetComponent<setSelectedImage>().selected, Shown("accelerationPP"));
		Assert.Contains("| gravity 3,-9 | tilt on |", Run("tilt 0.3 -0.9"));
		Assert.Contains("| gravity 3,-9 | tilt on |", Run("tilt 0 -1"));
		// Turning tilt off restores gravity to 0,-9.
		Assert.Contains("| gravity 0,-9 | tilt off |", Run("tap accelerationPP"));
		Assert.Equal(GameObject.Find("accelerationPP").GetComponent<setSelectedImage>().statical, Shown("accelerationPP"));
	}

	[Fact]
	public void ShareHandsTheTextAndAPictureToTheShareSheet()
	{
		// A new temporary folder ensures the Single lookup below finds only this test's picture.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Run("tap share");
		// While the capture is pending, every object in hidenObject is inactive, and four frames
		// later all of them are active again.
		Assert.False(GameController.Instance.hidenObject.Any(g => g.activeSelf));
		Run("frames 4");
		Assert.True(GameController.Instance.hidenObject.All(g => g.activeSelf));
		Assert.Contains("share: Look what I drew in Water and Sand", log.ToString());
		var png = BigGustave.Png.Open(Directory.GetFiles(Application.persistentDataPath, "img_*.png").Single());
		Assert.Equal((480, 800), (png.Width, png.Height));
	}

	[Fact]
	public void SaveWritesThePictureToTheGallery()
	{
		Run("tap save", "frames 4");
		// The saved path is read from the one log line that starts with "error: ", and
		// Substring(7) drops that prefix.
		string path = log.ToString().Split('\n').Single(l => l.StartsWith("error: ")).Substring(7).Trim();
		// The file goes under the user's Pictures folder, in Water and Sand, with a name that
		// begins with draw.
		Assert.StartsWith(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.DoNotVerify), "Water and Sand", "draw "), path);
		Assert.Equal(800, BigGustave.Png.Open(path).Height);
		// Removed so that test pictures do not build up in the gallery folder.
		File.Delete(path);
	}
}
