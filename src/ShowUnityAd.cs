using GlobalStats;
using UnityEngine;
using UnityEngine.Advertisements;

public class ShowUnityAd : MonoBehaviour
{
	public static ShowUnityAd inst;

	public string placementId = "rewardedVideo";

	private void Awake()
	{
		inst = this;
	}

	/// <summary>
	/// Shows a rewarded ad, and unlocks the call when it was watched to its end.
	/// </summary>
	public void ShowAdCall(callToPopUp call)
	{
		Advertisement.Show(placementId, new ShowOptions
		{
			resultCallback = result =>
			{
				if (result == ShowResult.Finished)
				{
					call.isLock = false;
				}
			}
		});
	}
}
