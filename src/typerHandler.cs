/*
 * Holds one mode button. Initialize fetches its Image and Button from thisObj and shows the idle
 * sprite. SetSelectedStatus swaps the sprite and, when selecting, writes thisType into
 * settingsHandler.ActualTypeGame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class typerHandler
{
public	Sprite statical;
	public Sprite selected;
	public Image thisImage;
	public Button thisButton;
	public typeGame thisType;

	public GameObject thisObj;
	public void Initialize()
	{
		thisImage = thisObj.GetComponent<Image>();
		thisButton = thisObj.GetComponent<Button>();

		thisImage.sprite = statical;
	}

	public void SetSelectedStatus(bool isSelected)
	{
		// Deselecting leaves ActualTypeGame unchanged.
		if (isSelected)
		{
			settingsHandler.Instance.ActualTypeGame = thisType;
		}
		thisImage.sprite = isSelected ? selected : statical;
	}
	
}
