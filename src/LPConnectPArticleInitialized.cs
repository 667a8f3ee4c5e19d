/*
 * Pins this object to its parent's origin every frame, and at Start looks up the scene's particle
 * system and manager along with its own body and fixture shape. StartStop sets the flag that
 * Update checks.
 */
using UnityEngine;
using System;

public class LPConnectPArticleInitialized : MonoBehaviour
{
    public LPParticleSystem sys;
    public LPParticleMaterial material;
    bool isStart;
    public int userIndex;
    LPBody bod;
    public float positionRadiusCube = 0.2f;
    LPManager lpM;
    IntPtr Shape;
    public void StartStop(bool isStart_)
    {
        isStart = isStart_;
    }
    // Use this for initialization
    void Start()
    {
        sys = FindObjectOfType<LPParticleSystem>();
        bod = GetComponent<LPBody>();
        Shape = GetComponent<LPFixture>().GetShape();
        lpM = FindObjectOfType<LPManager>();

    }

    // Update is called once per frame
    void Update()
    {
        // The reset runs before the isStart check, so it happens whether or not StartStop(true)
        // was called.
        transform.localPosition = new Vector3(0, 0, 0);
        if (!isStart)
        {
            return;
        }
    }
}
