/*
 * Caches this object's LPBody and LPFixtureBox at Start; FixedUpdate is empty.
 */
using UnityEngine;

public class lpUpdater : MonoBehaviour {

	LPFixtureBox box;

	LPBody bd;

	// Use this for initialization
	void Start ()
	{
		bd = GetComponent<LPBody>( );
		box = GetComponent<LPFixtureBox>();
	}
	
	void FixedUpdate ()
	{
		
}
}
