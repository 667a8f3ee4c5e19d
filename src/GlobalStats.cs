/*
 * Holds the shared pieces of the settings popups: the seven kinds of main-panel cell, and a static
 * hub with a game-mode event and values any script can read. It also holds the serializable
 * records of a cell and of its wall or colour entries. Both records get their Button and
 * setSelectedImage only from the object passed to Initialize, so Initialize must run before
 * SetSelectedImage or any use of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GlobalStats
{
	public enum classificationEventsPopUp
	{
		drawPointPP,
		deletePointPP,
		clearAllPP,
		accelerationPP,
		WaterOrSaandType,
		selectColorPP,
		SelectWallPP,
	}

	public static class GlobalObserver
	{
		public static GlobalObservController observ;
		public static bool needGravity;
		public static int numeric_value;

		public static event Action<classificationEventsPopUp> SetGameMode;

		public static void OnSetGameMode(classificationEventsPopUp value)
		{
			// The null check lets the mode be raised while nothing is subscribed.
			if (SetGameMode != null)
			{
				SetGameMode(value);
			}
		}
	}

	/// <summary>
	/// One cell of the main panel, and the entries (walls, colours) that belong to it.
	/// </summary>
	[Serializable]
	public class ClassDePopUpInitializer
	{
		public classificationEventsPopUp thisType;
		public List<callToPopUp> callsList;

		public Button GetButton;
		setSelectedImage ssI;

		public void Initialize(GameObject go)
		{
			GetButton = go.GetComponent<Button>();
			ssI = go.GetComponent<setSelectedImage>();
		}

		public void SetSelectedImage(bool isSelected)
		{
			ssI.SetSP(isSelected);
		}
	}

	/// <summary>
	/// A wall or a colour entry, and the cell made for it.
	/// </summary>
	[Serializable]
	public class callToPopUp
	{
		public int keyNumeric;
		public bool isLock;
		public Sprite needSprite;
		public Material linerenderMaterial;
		public Color color;

		public setSelectedImage ssI;
		public Button ActualBtn;

		public void Initialize(GameObject go, classificationEventsPopUp type)
		{
			// The cell is renamed to the type plus key, e.g. SelectWallPP2, which is the name a
			// tap looks for.
			go.name = type.ToString() + keyNumeric;
			ssI = go.GetComponent<setSelectedImage>();
			ActualBtn = go.GetComponent<Button>();
			if (type == classificationEventsPopUp.selectColorPP)
			{
				// Colour entries tint their image with their own colour, while wall entries keep
				// the image's colour.
				go.GetComponent<Image>().color = color;
			}
		}
	}
}
