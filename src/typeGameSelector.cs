using UnityEngine;

/// <summary>
/// Both Unity callbacks here are empty.
/// </summary>
public class typeGameSelector : MonoBehaviour
{

	
	void Awake () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
