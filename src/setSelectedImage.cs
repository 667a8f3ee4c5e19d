/*
 * Swaps an Image between two sprites and scales for the selected and idle states.
 */
using UnityEngine;
using UnityEngine.UI;

public class setSelectedImage : MonoBehaviour
{
public	Sprite statical;
	public Sprite selected;

	public float selectedScale = 1f;
	public float idleScale = 1f;

	public Image img;
	public void SetSP(bool isSelected)
	{
		// Fetched here as well, in case SetSP runs before Awake.
		if (img == null)
		{
			img = GetComponent<Image>();
		}

		img.sprite = isSelected ? selected : statical;
		img.transform.localScale = isSelected ? new Vector3(selectedScale, selectedScale) : new Vector3(idleScale, idleScale);

	}

	private void Awake()
	{
		img = GetComponent<Image>();
	}

	void Update () {
		
	}
}
