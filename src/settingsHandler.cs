/*
 * Owns the settings panels: main, colour, wall and mode. Start builds the observer's main, wall
 * and colour entries. It wires each mode selector so a click marks it alone and passes its type to
 * liquidHandler, and makes the settings button toggle the main panel. openMenu shows one sub-panel
 * at a time inside main and restores a selection when a panel closes; FullClose hides them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

 public class settingsHandler : MonoBehaviour
{
	public static settingsHandler Instance;
	public List<typerHandler> typeSelectorsList;
	public RectTransform mainRect;
	public RectTransform colorRect;
	public RectTransform sandTypeRect;
	public RectTransform wallrect;
	public GameObject mainNoda;
	public GameObject colorNoda;
	public GameObject wallNoda;
	public GameObject typeNoda;

	public Sprite statical;
	public Sprite selected;

	public Button SettingOpenButton;

	/// <summary>
	/// Written by typerHandler.SetSelectedStatus(true) and read by liquidHandler when it re-applies
	/// the mode.
	/// </summary>
	public typeGame ActualTypeGame;

	public List<callInformator> callInfoList;
	private void Awake()
	{
		Instance=this;
	}

	// Use this for initialization
	void Start () {
		
		GlobalStats.GlobalObserver.observ.InitializeMain(mainRect);

		GlobalStats.GlobalObserver.observ.InitializeCallWall(wallrect);

		GlobalStats.GlobalObserver.observ.InitializeCallColor(colorRect);


		foreach (var selector in typeSelectorsList)
		{
			selector.Initialize();
			// Every selector starts unselected and then water is marked, which also sets
			// ActualTypeGame to water.
			selector.SetSelectedStatus(false);
			if (selector.thisType == typeGame.water)
			{
				selector.SetSelectedStatus(true);
			}
			selector.thisButton.onClick.AddListener(() =>
			{
				SoundController.Instance.Play("click");
				// Clearing all selectors before marking one keeps exactly one selector shown as
				// selected.
				foreach (var other in typeSelectorsList)
				{
					other.SetSelectedStatus(false);
				}
				selector.SetSelectedStatus(true);
				liquidHandler.Instance.SetTypeInGame(selector.thisType);
			});
		}

		SettingOpenButton.onClick.AddListener(()=>
		{
			
			SoundController.Instance.Play("click");
			openMenu(menuTypes.main);
		});
	}

	public void FullClose()
	{
		
		
		mainNoda.SetActive(false);
		colorNoda.SetActive(false);
		wallNoda.SetActive(false);
		typeNoda.SetActive(false);

		// mainNoda was just hidden, so this always sets the statical sprite.
		SettingOpenButton.GetComponent<Image>().sprite = !mainNoda.activeSelf ? statical : selected;

	}

	public void openMenu(menuTypes entererMenuType)
	{
		
		switch (entererMenuType)
		{
			case menuTypes.main:
				// Toggles instead of opening, so a second call closes the main panel.
				mainNoda.SetActive(!mainNoda.activeSelf);
				colorNoda.SetActive(false);
				wallNoda.SetActive(false);
				typeNoda.SetActive(false);
				SettingOpenButton.GetComponent<Image>().sprite = mainNoda.activeSelf ? selected : statical;
				break;
			case menuTypes.color:
				mainNoda.SetActive(true);
				colorNoda.SetActive(!colorNoda.activeSelf);
				// Checked after colour is toggled but before typeNoda is hidden: if colour just
				// closed and the mode panel was not open, the current point selection is restored.
				if (!colorNoda.activeSelf && !typeNoda.activeSelf)
				{
					liquidHandler.Instance.setActualPoint();
				}
				wallNoda.SetActive(false);
				typeNoda.SetActive(false);
				break;
			case menuTypes.wall:
				mainNoda.SetActive(true);
				colorNoda.SetActive(false);
				wallNoda.SetActive(!wallNoda.activeSelf);
				typeNoda.SetActive(false);
				// Closing the wall panel marks SelectWallPP as selected; opening it calls
				// reselected instead.
				if (!wallNoda.activeSelf)
				{
					GlobalStats.GlobalObserver.observ.SetSelecStatus(GlobalStats.classificationEventsPopUp.SelectWallPP);
				}
				else
				{
					GlobalStats.GlobalObserver.observ.reselected();
				}
				break;
			case menuTypes.mode:
				mainNoda.SetActive(true);
				colorNoda.SetActive(false);
				wallNoda.SetActive(false);
				typeNoda.SetActive(!typeNoda.activeSelf);
				// Closing the mode panel restores the current point selection.
				if (!typeNoda.activeSelf)
				{
					liquidHandler.Instance.setActualPoint();
				}
				break;
			default:
				throw new ArgumentOutOfRangeException(nameof(entererMenuType), entererMenuType, null);
		}
	}

	// Update is called once per frame
	void Update () {}
}
