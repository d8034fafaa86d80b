/*
 * Runs a fire that is put out when a Block enters its trigger. killed runs once. It emits smoke,
 * broadcasts an event, turns off the flame emitter and its cache, and disables the hurt collider.
 * It then plays a sound whose callback reports progress and destroys the object. Without a sound
 * player it does this right away. Awake prepares the smoke emitter before Start looks up the hurt
 * collider.
 */
using UnityEngine;

[RequireComponent(typeof(PlaysSoundsAdvanced))]
public class Fire : MonoBehaviour 
{
	private CachedParticleEmitter _destroyedEffect = null;
	/// <summary>
	/// Must be assigned in the inspector; Awake and killed use it without a null check.
	/// </summary>
	public CachedParticleEmitter _fireEmitter = null;
	bool _isKilled = false;
	
	private PlaysSoundsAdvanced _soundPlayer = null;
	
	private FireHurtCollider _fireHurtCollider = null;
	
	// Use this for initialization
	public void Start () 
	{
		_soundPlayer = GetComponent<PlaysSoundsAdvanced>();
		if (_soundPlayer == null)
		{
			Debug.LogError("Fire failed to find it's PlaysSoundsAdvanced-script.");
		}
		Transform hurtColliderTransform = transform.Find("Hurt collider");
		if (hurtColliderTransform == null)
		{
			Debug.LogError("Fire failed to find it's FireHurtCollider !");
		}
		else
		{
			GameObject hurtColliderGameObj = hurtColliderTransform.gameObject;
			if (hurtColliderGameObj == null)
			{
				Debug.LogError("Fire failed to find it's FireHurtCollider !");
			}
			else
			{
				_fireHurtCollider = hurtColliderGameObj.GetComponent<FireHurtCollider>();
				if (_fireHurtCollider == null)
				{
					Debug.LogError("Fire failed to find it's FireHurtCollider !");
				}
				else
				{
					// Keeps the hurt collider off if the fire was put out before Start ran.
					_fireHurtCollider.SetActive(!_isKilled);
				}
			}
		}
	}
	
	public void Awake()
	{
		_destroyedEffect = ParticleSystemManager.getEmitter(ParticleSystemType.SMOKE);
		_fireEmitter.enabled = true;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Block"))
		{
			killed ();
		}
	}

	void ExtinguishedSoundDone()
    {
		PiecesSocial.Instance.UpdateAndReport("grp.extinguish500fires", 1d, false);

		Destroy(gameObject);
    }
	
	private void killed()
	{
		// Guards against a second Block finishing the fire again.
		if (!_isKilled)
		{
			_destroyedEffect.emit (_fireEmitter.transform.position, transform.rotation);
			Messenger<Fire>.Broadcast("FIRE_EXTINGUISHED_EVENT", this);
			_isKilled = true;
			_fireEmitter.gameObject.SetActiveRecursively(false);
			ObjectCache objectCache = _fireEmitter.GetComponent<ObjectCache>();
			if (objectCache != null)
			{
				// The emitter's object is deactivated just above, so its cache is told to clean up
				// directly.
				objectCache.OnDestroy();
			}
			if (_fireHurtCollider != null)
			{
				_fireHurtCollider.SetActive(false);
			}

            if (_soundPlayer != null)
            {
                // The object is destroyed only when the sound finishes, so the sound can finish
                // playing.
                _soundPlayer.PlayHookedRandomSound(false, PlaysSoundsAdvanced.HookTimeUpdateFunc.STANDARD,
												   ExtinguishedSoundDone, "fire_extinguished", true, 0.9f);
            }
            else
            {
                ExtinguishedSoundDone();
            }
		}
	}
}
