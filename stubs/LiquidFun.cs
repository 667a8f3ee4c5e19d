// Stand-in for the LiquidFun plug-in (the LP* classes): a particle is kept as a position and a
// colour, the world keeps its gravity, and nothing is simulated. Pointers are handles to the
// managed objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class LPHandles
{
	static List<object> all = new List<object>();
	public static IntPtr Of(object o)
	{
		if (!all.Contains(o)) all.Add(o);
		return (IntPtr)(all.IndexOf(o) + 1);
	}
	public static T Get<T>(IntPtr ptr) => (T)all[(int)ptr - 1];
}

public class LPManager : MonoBehaviour
{
	public Vector2 Gravity = new Vector2(0, -9.8f);
	public LPParticleSystem[] ParticleSystems;
	public IntPtr GetPtr() => LPHandles.Of(this);
}

public struct LPParticle
{
	public Vector2 position;
	public Color color;
}

public class LPParticleSystem : MonoBehaviour
{
	public List<LPParticle> Particles = new List<LPParticle>();
	public IntPtr GetPtr() => LPHandles.Of(this);
	public void UpdateData() { } // the particles already live here
}

public class LPParticleMaterial : UnityEngine.Object { }

public class LPBody : MonoBehaviour
{
	public void Delete() => Destroy(gameObject);
}

public abstract class LPFixture : MonoBehaviour
{
	public IntPtr GetShape() => LPHandles.Of(this);
	public abstract bool Contains(Vector2 point);
}

/// <summary>A box of the given size centred on its object.</summary>
public class LPFixtureBox : LPFixture
{
	public Vector2 size;
	public override bool Contains(Vector2 point) =>
		Math.Abs(point.x - transform.position.x) < size.x / 2 && Math.Abs(point.y - transform.position.y) < size.y / 2;
}

public class LPParticleGroupBox : MonoBehaviour
{
	public Color _Color;
}

/// <summary>While spawning, makes one particle a frame of its group's colour where it stands.</summary>
public class LPParticleSpawner : MonoBehaviour
{
	bool spawning;
	public void StartSpawning() => spawning = true;
	public void StopSpawning() => spawning = false;

	void FixedUpdate()
	{
		if (spawning)
			FindObjectOfType<LPParticleSystem>().Particles.Add(new LPParticle { position = transform.position, color = GetComponent<LPParticleGroupBox>()._Color });
	}
}

public static class LPAPIWorld
{
	public static void SetWorldGravity(IntPtr world, float x, float y) => LPHandles.Get<LPManager>(world).Gravity = new Vector2(x, y);
}

public static class LPAPIParticleSystems
{
	public static void DestroyParticlesInShape(IntPtr system, IntPtr shape) =>
		LPHandles.Get<LPParticleSystem>(system).Particles.RemoveAll(p => LPHandles.Get<LPFixture>(shape).Contains(p.position));
}
