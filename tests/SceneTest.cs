using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Clear();
	}

	protected static GameObject Slot(ParticleSystemType type, int i)
	{
		return ParticleSystemManager.getEmitter(type).transform.Find(type + " " + i).gameObject;
	}
}
