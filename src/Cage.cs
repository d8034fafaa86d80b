/*
 * Runs a locked cage that a key opens. When an active object tagged Key collides with it, the key
 * is deactivated and openCage plays the open effect at both positions. It then broadcasts a
 * collected event carrying the next index from Damsel's shared counter and destroys both objects.
 * Until then, LateUpdate sometimes shows a speech bubble at a random spot above the cage.
 */
using UnityEngine;

[RequireComponent(typeof(EasySprite))]
public class Cage : MonoBehaviour
{
	private const float _callForHelpMinTime = 5f;
	private const float _callForHelpMaxTime = 10f;
	/// <summary>
	/// The roll is an integer from 0 to 99, so values 0 to 60 pass, about 61 in 100.
	/// </summary>
	private const int chanceToCallForHelp = 60;
	private CachedParticleEmitter _cageOpenEffect;
	private EasySprite _sprite = null;
	private SpeeachBubble _speechBubble = null;
	private float _callForHelpTimer = 0f;
	private float _callForHelpTime = _callForHelpMinTime;

	// Use this for initialization
	public void Start ()
	{
		_cageOpenEffect = ParticleSystemManager.getEmitter(ParticleSystemType.CAGE_OPEN);
		_sprite = GetComponent<EasySprite>();
		Transform speechTransform = transform.FindChild(SpeeachBubble.NameOfTransform);
		if (speechTransform == null)
		{
			Debug.LogError("Cage failed to find it's speechBubble child !");
		}
		else
		{
			_speechBubble = speechTransform.gameObject.GetComponent<SpeeachBubble>();
			if (_speechBubble == null)
			{
				Debug.LogError("Cage failed to find it's speechBubble child !");
			}
		}
		_speechBubble.Hide();

		// The seed is swapped only for this draw and then restored, so other users of Random keep
		// their sequence. The first delay is 1 plus 5 to 10, so 6 to 11 seconds.
		int prevSeed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = (int)Time.deltaTime;
		_callForHelpTime = 1f + UnityEngine.Random.Range(_callForHelpMinTime, _callForHelpMaxTime);
		UnityEngine.Random.seed = prevSeed;
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		GameObject theCollided = collision.gameObject;
		if (theCollided.active)
		{
			if (theCollided.CompareTag("Key"))
			{
				// Deactivated first, so a second contact from the same key fails the active check
				// and cannot open the cage again.
				theCollided.active = false;
				openCage(theCollided);
			}
		}
	}
	
	private void openCage(GameObject key)
	{
		_cageOpenEffect.emit (key.transform.position);
		_cageOpenEffect.emit (transform.position);
		
		// GetDamselIndex advances the static counter that damsels also use, so opened cages and
		// damsels share one rotation.
		Messenger<Vector3, int>.Broadcast("DAMSEL_COLLECTED_EVENT", transform.position, Damsel.GetDamselIndex());

		Destroy(key);
		Destroy(this.gameObject);
	}
	
	public void LateUpdate ()
	{
		TryCallForHelp();
	}
	
	private bool TryCallForHelp()
	{
		// The timer grows only while the bubble is hidden. Once it passes the delay, every frame
		// rolls again until a roll succeeds, and only then is the timer reset.
		if (!_speechBubble.SpriteIsShowing())
		{
			_callForHelpTimer += Time.deltaTime;
			if (_callForHelpTimer >= _callForHelpTime)
			{
				int chance = (int)UnityEngine.Random.Range(0f, 100f);
				if (chance <= chanceToCallForHelp)
				{
					_callForHelpTimer = 0f;
					_callForHelpTime = UnityEngine.Random.Range(_callForHelpMinTime, _callForHelpMaxTime);
					_speechBubble.Show(RandDir());
					return true;
				}
			}
		}
		return false;
	}
	
	private Vector3 RandDir()
	{
		// Offset from the cage. Example: x of 0 adds 0.25 * 1.33 = 0.3325 to the height, and x of
		// 1.22 adds only 0.0275, so the bubbles form an arch. z -1 places it in front.
		Vector3 dir = Vector3.up * (_sprite.sprite.height * 0.55f) ;
		dir.x = UnityEngine.Random.Range(-1.22f, 1.22f);
		dir.y += (0.25f * (1.33f - Mathf.Abs(dir.x))); 
		dir.z = -1f;
		return dir;
	}
}
