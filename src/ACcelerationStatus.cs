/*
 * Each frame, shows the shared gravity flag on the linked selection image.
 */
using UnityEngine;

public class ACcelerationStatus : MonoBehaviour {
    public setSelectedImage ssi;
    void Start () {
    }
    
    void Update () {
        ssi.SetSP(GameController.Instance.needGravity);	
    }
}
