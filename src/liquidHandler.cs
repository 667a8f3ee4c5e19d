/*
 * Drives the drawing tool: the chosen mode (water, sand, wall or delete) decides which scene
 * object follows the pointer while input is held, and what is created or removed. SetTypeInGame
 * records the mode, copies the current colour to both particle spawners and picks NeedMoveObject.
 * SpawnStarted(true) promotes that object to ActualMoveObject and starts spawning, destroying or a
 * new line, and SpawnStarted(false) stops them. While the press lasts, FixedUpdate either moves
 * the active object to the pointer in world space or, in wall mode, drops sprite dots into
 * WallRect at least minDistance apart. Observer events switch modes, open menus, toggle gravity or
 * clear the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class liquidHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; settingsHandler calls into this handler through it, and the last instance to
	/// wake replaces any earlier one.
	/// </summary>
	public static liquidHandler Instance;

	/// <summary>
	/// Object following the pointer during a press; copied from NeedMoveObject when a press starts
	/// and reset to null when it ends.
	/// </summary>
	public GameObject ActualMoveObject;
	/// <summary>
	/// Object picked by the current mode, waiting to become ActualMoveObject on the next press.
	/// </summary>
	public GameObject NeedMoveObject;
	public GameObject DeleteObject;
	public LPParticleGroupBox Spawner;
	public LPParticleGroupBox spawnerSand;
	public int numericSpawnerValue;
	/// <summary>
	/// Key matched against keyNumeric in the observer's SelectWallPP call list to choose the dot
	/// sprite and the line material.
	/// </summary>
	public int LiquidNumeric;


	public LPParticleMaterial sandMaterial;
	public LPParticleMaterial wallMaterial;

	public GameObject HorizontalBoard;
	public GameObject verticalBoard;

	public GameObject rb;
	public GameObject lb;

	public GameObject db;
	public GameObject ub;

public typeGame actualType = typeGame.water  ;

	  /// <summary>
	  /// True between SpawnStarted(true) and SpawnStarted(false); FixedUpdate does nothing while it
	  /// is false.
	  /// </summary>
	  private bool isStartSpawn = false;

	/// <summary>
	/// Set to 1 for sand and 0 for water before UpdateData is called; wall and delete leave it
	/// unchanged.
	/// </summary>
	public int ActualIndexUserDate = 0;

	public Color actualColor;
	public GlobalStats.classificationEventsPopUp actualTypeEvent;

	public LPFixtureBox lpFBox;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Colours are pushed only for sand and water. Wall keeps Spawner as NeedMoveObject, but
	/// SpawnStarted skips spawning in wall mode. Any other value throws. Because numeric defaults
	/// to 0, every one-argument call resets LiquidNumeric to 0 for sand, water and wall.
	/// </summary>
	public void SetTypeInGame(typeGame inType, int numeric = 0)
	{
		


		switch (inType)
		{
			case typeGame.sand:
				Spawner._Color = actualColor;
				spawnerSand._Color = actualColor;
				LiquidNumeric = numeric;
				ActualIndexUserDate = 1;
				FindObjectOfType<LPParticleSystem>().UpdateData();
				NeedMoveObject = spawnerSand.gameObject;
				actualTypeEvent = GlobalStats.classificationEventsPopUp.drawPointPP;
				break;
			case typeGame.water:
				Spawner._Color = actualColor;
				spawnerSand._Color = actualColor;
				LiquidNumeric = numeric;
				ActualIndexUserDate = 0;
				FindObjectOfType<LPParticleSystem>().UpdateData();
				NeedMoveObject = Spawner.gameObject;
				actualTypeEvent = GlobalStats.classificationEventsPopUp.drawPointPP;
				break;
			case typeGame.wall:
				LiquidNumeric = numeric;
				actualTypeEvent = GlobalStats.classificationEventsPopUp.SelectWallPP;
				NeedMoveObject = Spawner.gameObject;
				break;
			case typeGame.delete:
				NeedMoveObject = DeleteObject;
				actualTypeEvent = GlobalStats.classificationEventsPopUp.deletePointPP;
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(inType), inType, null);
		}


		// Assigned only after a case was accepted; an out-of-range value throws before actualType
		// changes.
		actualType = inType;
	}


	/// <summary>
	/// Re-applies the mode held by settingsHandler so the new colour reaches both spawners; as a
	/// side effect LiquidNumeric becomes 0.
	/// </summary>
	public void SetColorSpawner(Color color)
	{
		actualColor = color;
		SetTypeInGame(settingsHandler.Instance.ActualTypeGame);
	}

	// Use this for initialization
	void Start ()
	{
		// Starts in water mode, matching the water selector that settingsHandler marks as selected
		// at start.
		SetTypeInGame(typeGame.water);
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled handler from reacting to
	/// mode events.
	/// </summary>
	private void OnEnable()
	{
		GlobalStats.GlobalObserver.SetGameMode += GameModeDetected;
	}

	private void OnDisable()
	{
		GlobalStats.GlobalObserver.SetGameMode -= GameModeDetected;
	}

	/// <summary>
	/// Maps each observer event to an action; any event not listed throws.
	/// </summary>
	void GameModeDetected(GlobalStats.classificationEventsPopUp value)
	{
		switch (value)
		{
			case GlobalStats.classificationEventsPopUp.drawPointPP:
				SetTypeInGame(settingsHandler.Instance.ActualTypeGame);
				settingsHandler.Instance.openMenu(menuTypes.main);
				break;
			case GlobalStats.classificationEventsPopUp.deletePointPP:

				// openMenu(main) toggles the main panel rather than forcing it open.
				settingsHandler.Instance.openMenu(menuTypes.main);
				SetTypeInGame(typeGame.delete);
				break;
			// Clears everything: particles inside the lpFBox shape in every particle system, the
			// sorting counter, all line objects and every wall dot still alive. Where skips
			// destroyed entries, which Unity compares equal to null, and then the list is emptied.
			case GlobalStats.classificationEventsPopUp.clearAllPP:
				LPParticleSystem[] pss = FindObjectOfType<LPManager>().ParticleSystems;
				foreach (LPParticleSystem ps in pss)
				{
					LPAPIParticleSystems.DestroyParticlesInShape(ps.GetPtr(), lpFBox.GetShape());
				}
				GameController.Instance.sortingNumeric = 0;
				foreach (LineRenderHandler line in FindObjectsOfType<LineRenderHandler>())
				{
					Destroy(line.gameObject);
				}

				foreach (GameObject g in objList.Where(t=>t!=null))
				{
					g.GetComponent<LPBody>().Delete();
				}

				objList.Clear();
				SoundController.Instance.Play("clear");
				// Restores the selection highlight of the mode that was active before clearing.
				GlobalStats.GlobalObserver.observ.SetSelecStatus(actualTypeEvent);
				settingsHandler.Instance.openMenu(menuTypes.main);
				break;
			case GlobalStats.classificationEventsPopUp.accelerationPP:
				// Each event flips gravity, so two events in a row restore the previous state.
				GameController.Instance.needGravity = !GameController.Instance.needGravity;
				break;

			case GlobalStats.classificationEventsPopUp.WaterOrSaandType:
				settingsHandler.Instance.openMenu(menuTypes.mode);
				break;
			case GlobalStats.classificationEventsPopUp.selectColorPP:
				settingsHandler.Instance.openMenu(menuTypes.color);
				break;
			case GlobalStats.classificationEventsPopUp.SelectWallPP:
				settingsHandler.Instance.openMenu(menuTypes.wall);
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(value), value, null);
		}
	}

	public void setActualPoint()
	{
		GlobalStats.GlobalObserver.observ.SetSelecStatus(actualTypeEvent);
	}

	/// <summary>
	/// Looks up the Camera on this object on every access, so the handler must sit on the camera
	/// used for screen-to-world conversion.
	/// </summary>
	public Camera lCam => GetComponent<Camera>();


	/// <summary>
	/// Measured in WallRect local units between consecutive dots.
	/// </summary>
	public float minDistance = 15f;
public	Vector2 oldPosition = new Vector2(0f, 0f);

	void FixedUpdate ()
	{
		if (isStartSpawn)
		{

			if (actualType == typeGame.wall)
			{
				// Maps the pointer to the same fraction of the rect's size. For example, x 540 on
				// a 1080-wide screen with a rect 800 wide gives 540*100/1080 = 50, then 50 * 8 =
				// 400.
				float currentPositionByScreenTo100InX = Input.mousePosition.x*100f / Screen.width * (WallRect.rect.width / 100f);
				float currentPositionByScreenTo100InY = Input.mousePosition.y*100f / Screen.height * (WallRect.rect.height / 100f);

				Vector2 RawPosition = new Vector2(currentPositionByScreenTo100InX, currentPositionByScreenTo100InY);

				// oldPosition starts at (0,0) and is not reset between strokes, so a new stroke's
				// first dot appears only when the pointer is at least minDistance from the last
				// dot placed.
				if (Vector2.Distance(oldPosition, RawPosition) >= minDistance)
				{
					GameObject tempDot = Instantiate(DotPrefab, WallRect);

					tempDot.transform.localPosition = RawPosition;

					oldPosition = RawPosition;

					// Takes the sprite from the SelectWallPP group entry whose keyNumeric equals
					// LiquidNumeric.
					tempDot.GetComponent<Image>().sprite = GlobalStats.GlobalObserver.observ.ClassCallsList
						.FirstOrDefault(t => t.thisType == GlobalStats.classificationEventsPopUp.SelectWallPP).callsList
						.FirstOrDefault(t => t.keyNumeric == LiquidNumeric).needSprite;

					tempDot.AddComponent<barPoint>();
					// Kept in objList so clearAllPP can delete the dots later.
					objList.Add(tempDot);
				}
			}
				else
			{
				// Only x and y follow the pointer; z is kept so the object's depth does not
				// change.
				Vector3 touch = lCam.ScreenToWorldPoint(Input.mousePosition);
				ActualMoveObject.transform.position = new Vector3(touch.x, touch.y, ActualMoveObject.transform.position.z);
			}
		}
	}
	/// <summary>
	/// Parent for both wall dots and line objects, and the rect whose size scales the pointer
	/// mapping in FixedUpdate.
	/// </summary>
	public RectTransform WallRect;
	public GameObject DotPrefab;
	public List<GameObject> objList;
	public LineRenderHandler actualLRH;
	public GameObject lineRenderPrefab;
	
	/// <summary>
	/// Menus close first, then the mode's selection is shown, then NeedMoveObject is copied. The
	/// component checks below then decide whether that object spawns particles, destroys them or is
	/// ignored in wall mode.
	/// </summary>
	public void SpawnStarted(bool isStart)
	{
		if (isStart)
		{
			settingsHandler.Instance.FullClose();

			GlobalStats.GlobalObserver.observ.SetSelecStatus(actualTypeEvent);
			ActualMoveObject = NeedMoveObject;

			if (ActualMoveObject != null && ActualMoveObject.GetComponent<LPParticleSpawner>() && actualType != typeGame.wall)
			{
				// The spawner is moved under the pointer before StartSpawning, so spawning begins
				// at the touch point and not at its previous position.
				Vector3 touch = lCam.ScreenToWorldPoint(Input.mousePosition);
				ActualMoveObject.transform.position = new Vector3(touch.x, touch.y, ActualMoveObject.transform.position.z);
				ActualMoveObject.GetComponent<LPParticleSpawner>().StartSpawning();
				ActualMoveObject.GetComponentInChildren<LPConnectPArticleInitialized>().StartStop(true);
			}

			if (ActualMoveObject != null && ActualMoveObject.GetComponent<LPParticleDestroyer>() && actualType != typeGame.wall)
			{
				ActualMoveObject.GetComponent<LPParticleDestroyer>().startDestroy(true);

			}

			if (actualType == typeGame.wall)
			{
				// Each press creates a new line object, held in actualLRH until release.
				GameObject tempLR = Instantiate(lineRenderPrefab, WallRect);

				actualLRH = tempLR.GetComponent<LineRenderHandler>();
			actualLRH.Initialized(GlobalStats.GlobalObserver.observ.ClassCallsList
						.FirstOrDefault(t => t.thisType == GlobalStats.classificationEventsPopUp.SelectWallPP).callsList
						.FirstOrDefault(t => t.keyNumeric == LiquidNumeric).linerenderMaterial, true);
			}
		}
		else
		{
			

			if (ActualMoveObject != null && ActualMoveObject.GetComponent<LPParticleSpawner>() && actualType != typeGame.wall)
			{
				ActualMoveObject.GetComponentInChildren<LPConnectPArticleInitialized>().StartStop(false);
				ActualMoveObject.GetComponent<LPParticleSpawner>().StopSpawning();
			}

			if (ActualMoveObject != null && ActualMoveObject.GetComponent<LPParticleDestroyer>() && actualType != typeGame.wall)
			{
				ActualMoveObject.GetComponent<LPParticleDestroyer>().startDestroy(false);
				// The destroyer is parked far off screen at (2000, 2000) after release, which also
				// sets its z to 0.
				ActualMoveObject.transform.position = new Vector3(2000, 2000);

			}

			if (actualType == typeGame.wall && actualLRH != null)
			{

				// The line is stopped and the reference dropped, so the next press creates a fresh
				// line.
				actualLRH.StopSpawnLine();
				actualLRH = null;
			}

			ActualMoveObject = null;
		}
		// Set last, so FixedUpdate only acts after the setup above has finished.
		isStartSpawn = isStart;
	}
}
