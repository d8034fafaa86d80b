using UnityEngine;
using System.Collections.Generic;

public enum ParticleSystemType { CAGE_OPEN, DAMSEL_CRUSHED, DAMSEL_SPLASH, SMOKE }

/// <summary>
/// One emitter per effect type, made on first request, and made again once its scene is gone.
/// </summary>
public static class ParticleSystemManager
{
	static Dictionary<ParticleSystemType, CachedParticleEmitter> _emitters = new Dictionary<ParticleSystemType, CachedParticleEmitter>();

	public static CachedParticleEmitter getEmitter(ParticleSystemType type)
	{
		CachedParticleEmitter emitter;
		if (!_emitters.TryGetValue(type, out emitter) || !emitter)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<ObjectCache>();
			emitter = go.AddComponent<CachedParticleEmitter>();
			_emitters[type] = emitter;
		}
		return emitter;
	}
}
