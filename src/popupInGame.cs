/*
 * Shows a two-button popup. Init stores a call and reveals StatObj. The do button plays a click,
 * passes the stored call to ShowUnityAd and hides the popup, and close only clicks and hides.
 */
using GlobalStats;
using UnityEngine;
using UnityEngine.UI;

public enum ColorPopUp
{
	black,
	white,
}
public class popupInGame : MonoBehaviour
{
	public ColorPopUp PopUpColor;
	public Button do_;
	public Button close_;
	public Text DescriptionText;

	public GameObject bg_;

	public static popupInGame inst;

	private void Awake()
	{
		inst = this;
	}

	void Start ()
	{
		do_.onClick.AddListener(()=>
		{
			SoundController.Instance.Play("click");
			ShowUnityAd.inst.ShowAdCall(tempName);
			StatObj.SetActive(false);
		});

		close_.onClick.AddListener(()=>
		{
			SoundController.Instance.Play("click");
			StatObj.SetActive(false);
			
		});
	}

	public callToPopUp tempName;

	public GameObject StatObj;
	public void Init(callToPopUp call)
	{
		tempName = call;
		StatObj.SetActive(true);
	}
	// Update is called once per frame
	void Update () {
		
	}
}
