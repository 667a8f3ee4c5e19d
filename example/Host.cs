/*
 * Builds a complete scene in code, starts the engine loop on it and drives it from text commands.
 * The constructor clears the previous scene and the shared statics. Build then creates every
 * object and wires every field the game's scripts read. Load wakes the behaviours only after that,
 * since nothing wakes before Load, and one frame starts them. Run turns a command into Input
 * values, a button click or a handler call, steps the frames and returns State, a one-line summary
 * read back from live objects and particle lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GlobalStats;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part: builds the game's scene as the scene file would hold it, runs frames, and
/// takes the player's touches as typed commands.
/// </summary>
public class Host
{
	/// <summary>
	/// Colour entry i in Build gets Colors[i], and the brush starts on entry 0. State names each
	/// particle by an exact match of its colour against this table, so any colour not listed counts
	/// as other.
	/// </summary>
	public static readonly (string name, Color color)[] Colors = { ("blue", new Color(0, 0.5f, 1)), ("yellow", new Color(1, 0.8f, 0.2f)), ("red", new Color(1, 0, 0)) };

	/// <summary>
	/// A fresh start: the old scene and the statics it left are gone, the new scene wakes and
	/// runs its first frame.
	/// </summary>
	public Host()
	{
		// State joins floats with commas and Run parses typed numbers with the current culture. In
		// a comma-decimal culture 0.5 would print as 0,5 and break both, so the invariant culture
		// keeps the dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Unload destroys every object of an earlier Host and turns Wake off, so the AddComponent
		// calls in Build wake nothing until Load, when all fields are wired.
		EngineLoop.Unload();
		// These statics outlive Unload, so a second Host would otherwise start with the last tilt
		// switch and value.
		GlobalObserver.observ = null;
		GlobalObserver.needGravity = false;
		GlobalObserver.numeric_value = 0;
		Input.mousePosition = Input.acceleration = new Vector3();
		Application.productName = "Water and Sand";
		Build();
		EngineLoop.Load();
		EngineLoop.Frame();
	}

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var g = new GameObject(name) { activeSelf = active };
		g.transform.parent = parent;
		return g;
	}

	static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>
	/// A tappable cell: an Image showing the "&lt;name&gt; idle" sprite, a Button, and a
	/// setSelectedImage holding that sprite and "&lt;name&gt; selected". A prefab cell at the root
	/// is not live, so only its copies can be found or tapped.
	/// </summary>
	static GameObject Cell(string name, Transform parent, bool prefab = false)
	{
		GameObject g = Make(name, parent);
		g.isPrefab = prefab;
		g.AddComponent<Image>().sprite = Art(name + " idle");
		g.AddComponent<Button>();
		setSelectedImage s = g.AddComponent<setSelectedImage>();
		s.statical = g.GetComponent<Image>().sprite;
		s.selected = Art(name + " selected");
		return g;
	}

	/// <summary>
	/// The returned group box carries the _Color that the spawner on the same object reads for each
	/// new particle; the 10 by 10 box sits on a child.
	/// </summary>
	static LPParticleGroupBox Spawner(string name)
	{
		GameObject g = Make(name);
		g.AddComponent<LPParticleSpawner>();
		GameObject body = Make(name + " body", g.transform);
		body.AddComponent<LPConnectPArticleInitialized>();
		body.AddComponent<LPBody>();
		body.AddComponent<LPFixtureBox>().size = new Vector2(10, 10);
		return g.AddComponent<LPParticleGroupBox>();
	}

	static RectTransform Rect(GameObject g) => (RectTransform)g.transform;

	void Build()
	{
		GameObject cam = Make("Main Camera");
		cam.AddComponent<Camera>();
		liquidHandler lh = cam.AddComponent<liquidHandler>();

		LPManager manager = Make("LPManager").AddComponent<LPManager>();
		manager.ParticleSystems = new[] { Make("ParticleSystem").AddComponent<LPParticleSystem>() };
		lh.Spawner = Spawner("waterSpawner");
		lh.spawnerSand = Spawner("sandSpawner");
		lh.actualColor = Colors[0].color;
		lh.objList = new List<GameObject>();

		lh.DeleteObject = Make("eraser");
		lh.DeleteObject.AddComponent<LPParticleDestroyer>();
		lh.DeleteObject.AddComponent<LPFixtureBox>().size = new Vector2(40, 40);
		lh.DeleteObject.AddComponent<LPBody>();
		// Parked at 2000,2000, its 40 by 40 box covers 1980 to 2020 on both axes, outside the 480
		// by 800 screen, so it touches nothing until it is moved.
		lh.DeleteObject.transform.position = new Vector3(2000, 2000);

		GameObject bounds = Make("bounds");
		// Centred at 240,400 with size 480 by 800, the box covers the screen exactly, since the
		// camera maps one pixel to one unit.
		bounds.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
		lh.lpFBox = bounds.AddComponent<LPFixtureBox>();
		lh.lpFBox.size = new Vector2(Screen.width, Screen.height);
		bounds.AddComponent<LPBody>();
		bounds.AddComponent<lpUpdater>();

		lh.WallRect = Rect(Make("WallRect"));
		lh.WallRect.rect = new Rect(0, 0, Screen.width, Screen.height);
		lh.DotPrefab = Make("dot");
		lh.DotPrefab.isPrefab = true;
		lh.DotPrefab.AddComponent<Image>();
		lh.DotPrefab.AddComponent<LPBody>();
		lh.lineRenderPrefab = Make("line");
		lh.lineRenderPrefab.isPrefab = true;
		lh.lineRenderPrefab.AddComponent<LineRenderer>();
		lh.lineRenderPrefab.AddComponent<UnityEngine.Rendering.SortingGroup>();
		lh.lineRenderPrefab.AddComponent<LineRenderHandler>();

		// The settings button, its panels and the main cells, one a type.
		settingsHandler sh = Make("settingsHandler").AddComponent<settingsHandler>();
		sh.statical = Art("settings idle");
		sh.selected = Art("settings selected");
		GameObject settings = Make("settings");
		settings.AddComponent<Image>().sprite = sh.statical;
		sh.SettingOpenButton = settings.AddComponent<Button>();
		// The four panels start inactive, so the cells parented under them are not live, and a tap
		// on one reports no button until its panel is shown.
		sh.mainNoda = Make("mainPanel", null, false);
		sh.colorNoda = Make("colorPanel", null, false);
		sh.wallNoda = Make("wallPanel", null, false);
		sh.typeNoda = Make("modePanel", null, false);
		sh.mainRect = Rect(sh.mainNoda);
		sh.colorRect = Rect(sh.colorNoda);
		sh.wallrect = Rect(sh.wallNoda);
		sh.sandTypeRect = Rect(sh.typeNoda);
		sh.callInfoList = new List<callInformator>();
		GlobalObservController observer = Make("GlobalObserver").AddComponent<GlobalObservController>();
		observer.ClassCallsList = new List<ClassDePopUpInitializer>();
		// Each enum value gets one cell, named after it, so "tap accelerationPP" finds that cell
		// once the main panel is open. Each value also gets an entry list, filled below for walls
		// and colours only.
		foreach (classificationEventsPopUp type in Enum.GetValues(typeof(classificationEventsPopUp)))
		{
			GameObject cell = Cell(type.ToString(), sh.mainRect);
			callInformator info = cell.AddComponent<callInformator>();
			info.thisInformationType = type;
			sh.callInfoList.Add(info);
			if (type == classificationEventsPopUp.accelerationPP)
				cell.AddComponent<ACcelerationStatus>().ssi = cell.GetComponent<setSelectedImage>();
			observer.ClassCallsList.Add(new ClassDePopUpInitializer { thisType = type, callsList = new List<callToPopUp>() });
		}
		sh.typeSelectorsList = new List<typerHandler>();
		foreach (typeGame type in new[] { typeGame.water, typeGame.sand, typeGame.wall })
		{
			sh.typeSelectorsList.Add(new typerHandler { thisObj = Cell(type.ToString(), sh.sandTypeRect), thisType = type, statical = Art(type + " idle"), selected = Art(type + " selected") });
		}

		// Three walls, the last one locked, and three colours.
		observer.callWallPrefab = Cell("callWall", null, true);
		observer.callColorPrefab = Cell("callColor", null, true);
		// Only the wall entry with i = 2 is locked. Colour entry i takes Colors[i], so State's
		// colour names follow entry order.
		for (int i = 0; i < 3; i++)
		{
			observer.ClassCallsList.First(t => t.thisType == classificationEventsPopUp.SelectWallPP).callsList.Add(new callToPopUp
			{ keyNumeric = i, isLock = i == 2, needSprite = Art("wall" + i), linerenderMaterial = new Material { name = "wall" + i } });
			observer.ClassCallsList.First(t => t.thisType == classificationEventsPopUp.selectColorPP).callsList.Add(new callToPopUp { keyNumeric = i, color = Colors[i].color });
		}
		observer.spBackfrounds = new List<Sprite> { Art("background0"), Art("background1") };

		GameController gc = Make("GameController").AddComponent<GameController>();
		gc.lpM = manager;
		gc.bgImg = Make("background").AddComponent<Image>();
		gc.shareButton = Cell("share", null).GetComponent<Button>();
		gc.saveButton = Cell("save", null).GetComponent<Button>();
		gc.hidenObject = new List<GameObject> { settings, gc.shareButton.gameObject, gc.saveButton.gameObject };

		GameObject sound = Make("SoundController");
		sound.AddComponent<SoundController>().source = sound.AddComponent<AudioSource>();
		sound.GetComponent<SoundController>().clips = new List<AudioClip> { new AudioClip { name = "click" }, new AudioClip { name = "clear" } };
		Make("Localization").AddComponent<Localization>();
		Make("Ads").AddComponent<ShowUnityAd>();

		popupInGame popup = Make("popup").AddComponent<popupInGame>();
		popup.StatObj = Make("popupPanel", null, false);
		popup.bg_ = popup.StatObj;
		popup.do_ = Cell("adButton", popup.StatObj.transform).GetComponent<Button>();
		popup.close_ = Cell("closeButton", popup.StatObj.transform).GetComponent<Button>();
		popup.DescriptionText = Make("description", popup.StatObj.transform).AddComponent<Text>();
	}

	/// <summary>
	/// Runs one command, then its frames, and tells the state; a line it cannot read changes
	/// nothing.
	/// </summary>
	public string Run(string line)
	{
		// Runs of spaces add no words. An empty line leaves no words, FirstOrDefault gives null,
		// and the default case answers cannot read.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = 0, y = 0;
		int frames = 1;
		// Only exactly three words with two numbers set xy: "down 10 20" gives x 10 and y 20,
		// while "down 10" or "down a b" falls to the default case.
		bool xy = w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y);
		try
		{
			switch (w.FirstOrDefault())
			{
				case "tap" when w.Length == 2:
					// Find sees only live objects, so a prefab, or a cell under a closed panel,
					// gets the no-button answer, and no frame runs.
					Button button = GameObject.Find(w[1])?.GetComponent<Button>();
					if (button == null)
						return "no button " + w[1] + " on screen";
					button.onClick.Invoke();
					break;
				case "down" when xy:
					Input.mousePosition = new Vector3(x, y);
					// The touch point is stored first, so it is already in Input for this call and
					// for the frames after it.
					liquidHandler.Instance.SpawnStarted(true);
					break;
				case "move" when xy:
					Input.mousePosition = new Vector3(x, y);
					break;
				case "up" when w.Length == 1:
					liquidHandler.Instance.SpawnStarted(false);
					break;
				case "tilt" when xy:
					Input.acceleration = new Vector3(x, y);
					break;
				// "frames n" runs n frames instead of one. "frames 0" fails the guard and is
				// answered as unreadable, with no frame run.
				case "frames" when w.Length == 2 && int.TryParse(w[1], out frames) && frames > 0:
					break;
				default:
					return "cannot read: " + line;
			}
		}
		catch (Exception e)
		{
			// A throwing command is logged as the engine logs a script error, and its frames and
			// the state still follow.
			Debug.LogError(e.GetType().Name + ": " + e.Message);
		}
		for (int i = 0; i < frames; i++)
			EngineLoop.Frame();
		return State();
	}

	public string State()
	{
		liquidHandler lh = liquidHandler.Instance;
		settingsHandler sh = settingsHandler.Instance;
		var panels = new[] { ("main", sh.mainNoda), ("color", sh.colorNoda), ("wall", sh.wallNoda), ("mode", sh.typeNoda) };
		List<LPParticle> particles = GameController.Instance.lpM.ParticleSystems.SelectMany(s => s.Particles).ToList();
		IEnumerable<string> lines = UnityEngine.Object.FindObjectsOfType<LineRenderHandler>().Select(l =>
		{
			var points = new Vector3[l.lr.positionCount];
			l.lr.GetPositions(points);
			return "[" + l.lr.material.name + string.Concat(points.Select(p => $" {p.x},{p.y}")) + "]";
		});
		barPoint[] dots = UnityEngine.Object.FindObjectsOfType<barPoint>();
		Vector2 gravity = GameController.Instance.lpM.Gravity;
		// Panels lists the active panels in main, color, wall, mode order. Particles gives the
		// total, then a count per Colors name; an unmatched colour gets FirstOrDefault's default
		// tuple, whose null name becomes other. Lines shows each live wall line as its material
		// name and points, and dots gives their count and distinct sprite names.
		return $"mode {lh.actualType} {lh.LiquidNumeric} | panels {string.Join(",", panels.Where(p => p.Item2.activeSelf).Select(p => p.Item1))}"
			+ $" | particles {particles.Count}{string.Concat(particles.GroupBy(p => Colors.FirstOrDefault(c => c.color.Equals(p.color)).name ?? "other").Select(g => $" {g.Key}:{g.Count()}"))}"
			+ $" | lines {string.Join(" ", lines)} | dots {dots.Length}{string.Concat(dots.Select(d => d.GetComponent<Image>().sprite.name).Distinct().Select(s => " " + s))}"
			+ $" | gravity {gravity.x},{gravity.y} | tilt {(GlobalObserver.needGravity ? "on" : "off")} | popup {(popupInGame.inst.StatObj.activeSelf ? "open" : "closed")}";
	}
}
