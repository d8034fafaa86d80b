using UnityEngine;

/// <summary>
/// Emits an effect by placing and activating the next object of the ObjectCache on its object.
/// </summary>
[RequireComponent(typeof(ObjectCache))]
public class CachedParticleEmitter : MonoBehaviour
{
	public void emit(Vector3 position)
	{
		emit(position, Quaternion.identity);
	}

	public void emit(Vector3 position, Quaternion rotation)
	{
		GameObject effect = GetComponent<ObjectCache>().getNextObject();
		effect.transform.position = position;
		effect.transform.rotation = rotation;
		effect.active = true;
	}
}
