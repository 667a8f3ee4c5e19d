using UnityEngine;

public class lpUpdater : MonoBehaviour {

	LPFixtureBox crc;

	LPBody bd;

	// Use this for initialization
	void Start ()
	{
		bd = GetComponent<LPBody>( );
		// Caches the body and box fixture from the same GameObject.
		crc = GetComponent<LPFixtureBox>();
	}
	
	void FixedUpdate ()
	{
		
}
}
