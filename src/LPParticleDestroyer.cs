using UnityEngine;

/// <summary>
/// The eraser: while on, removes in every frame the particles and the wall dots inside its box,
/// and the stretches of wall lines within half its box's width.
/// </summary>
public class LPParticleDestroyer : MonoBehaviour
{
	bool isDestroy;

	public void startDestroy(bool isStart)
	{
		isDestroy = isStart;
	}

	void FixedUpdate()
	{
		if (!isDestroy)
		{
			return;
		}
		LPFixtureBox box = GetComponent<LPFixtureBox>();
		foreach (LPParticleSystem ps in FindObjectOfType<LPManager>().ParticleSystems)
		{
			LPAPIParticleSystems.DestroyParticlesInShape(ps.GetPtr(), box.GetShape());
		}
		float reach = box.size.x / 2f;
		Vector3 center = transform.position;
		foreach (LineRenderHandler line in FindObjectsOfType<LineRenderHandler>())
		{
			line.ReselectorsGradients(center.x, center.y, reach);
		}
		foreach (barPoint dot in FindObjectsOfType<barPoint>())
		{
			if (box.Contains(dot.transform.position))
			{
				dot.GetComponent<LPBody>().Delete();
			}
		}
	}
}
