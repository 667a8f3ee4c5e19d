using UnityEngine;

/// <summary>
/// Tells which main panel cell its object is.
/// </summary>
public class callInformator : MonoBehaviour
{
	public GlobalStats.classificationEventsPopUp thisInformationType;
}
