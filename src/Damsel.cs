/*
 * Handles a damsel who is either rescued or crushed. Each instance takes a sprite set from a
 * static counter shared with Cage, then calls for help at random through its speech bubble. A
 * Player trigger collects her attached treasures; a Block or Key trigger destroys them, plays
 * crush effects and a sound. Both ways broadcast an event, disable every related collider and set
 * _isDeadOrCollected, which blocks any later trigger, attach or help call.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(EasySprite))]
[RequireComponent(typeof(PlaysSoundsAdvanced))]
public class Damsel : MonoBehaviour
{
	private const float _callForHelpMinTime = 5f;
	private const float _callForHelpMaxTime = 10f;
	private const int chanceToCallForHelp = 60;

	public string[] _damselSprites;
	/// <summary>
	/// Shared by all damsels and overwritten by each one's Awake with the length of its own sprite
	/// array.
	/// </summary>
	public static int _numberOfDamselSprites = 4;
	private static  int _damselSpriteIndex = 0;
	private int        _spriteIndex = 0;
	private EasySprite _sprite = null;
	private bool       _isDeadOrCollected = false;
	private List<Treasure> _attachedTreasures;
	
	private CachedParticleEmitter _crushedEffect = null;
	private CachedParticleEmitter _crushedSplashEffect = null;
	
	private PlaysSoundsAdvanced _playsSoundsScript = null;
	
	private SpeeachBubble _speechBubble = null;
	private float _callForHelpTimer = 0f;
	private float _callForHelpTime = _callForHelpMinTime;

	/// <summary>
	/// Returns the current index, then moves on. With 4 sprites, calls return 0, 1, 2, 3, 0.
	/// </summary>
	public static int GetDamselIndex()
	{
		int index = _damselSpriteIndex;
		_damselSpriteIndex = (_damselSpriteIndex + 1) % _numberOfDamselSprites;
		return index;
	}

	// Use this for initialization
	public void Awake ()
	{
		_attachedTreasures = new List<Treasure>();
		// _damselSprites must not be empty. Start indexes it with the shared counter, so each
		// damsel needs at least as many entries as the count last set here.
		_numberOfDamselSprites = _damselSprites.Length;
	}
	
	public void Start()
	{
		_sprite = GetComponent<EasySprite>();
		_spriteIndex = GetDamselIndex();
		_sprite.initSprite(_damselSprites[_spriteIndex]);

		_sprite.playAnim("idle");

		_crushedEffect = ParticleSystemManager.getEmitter(ParticleSystemType.DAMSEL_CRUSHED);
		_crushedSplashEffect = ParticleSystemManager.getEmitter(ParticleSystemType.DAMSEL_SPLASH);

		_playsSoundsScript = GetComponent<PlaysSoundsAdvanced>();
		if (_playsSoundsScript == null)
		{
			Debug.LogWarning("Damsel failed to find it's PlaysSoundAdvanced-script !");
		}
		Transform speechTransform = transform.FindChild(SpeeachBubble.NameOfTransform);
		if (speechTransform == null)
		{
			Debug.LogError("Damsel failed to find it's speechBubble child !");
		}
		else
		{
			_speechBubble = speechTransform.gameObject.GetComponent<SpeeachBubble>();
			if (_speechBubble == null)
			{
				Debug.LogError("Damsel failed to find it's speechBubble child !");
			}
			else
			{
				if (_playsSoundsScript != null)
				{
					// The speech bubble plays through the damsel's own audio source.
					_speechBubble.AudioSrc = _playsSoundsScript._audioSource;
				}
			}
		}
		_speechBubble.Hide();

		int prevSeed = UnityEngine.Random.seed;
		UnityEngine.Random.seed = (int)Time.deltaTime;
		_callForHelpTime = 1f + UnityEngine.Random.Range(_callForHelpMinTime, _callForHelpMaxTime);
		UnityEngine.Random.seed = prevSeed;
	}
	
	public void LateUpdate ()
	{
		TryCallForHelp();
	}

	public void OnTriggerEnter(Collider other)
	{
		// Whichever of rescue or crush comes first wins; later triggers are ignored.
		if (!_isDeadOrCollected)
		{
			if (other.gameObject.CompareTag("Player"))
			{
				rescued();
			}
			else if (other.gameObject.CompareTag("Block") ||
			         other.gameObject.CompareTag("Key"))
			{
				// The crush direction comes from the hitting body's velocity, so that object needs
				// a rigidbody.
				killed(other.rigidbody.velocity);
			}
		}
	}
	
	/// <summary>
	/// Returns false once she is dead or collected, so the caller keeps the treasure.
	/// </summary>
	public bool attachTreasure (Treasure treasure)
	{
		if (_isDeadOrCollected)
		{
			return false;
		}
		_attachedTreasures.Add (treasure);
		return true;
	}
	
	/// <summary>
	/// Collects the treasures and hides the sprite. The event carries this damsel's own sprite
	/// index, not a new one from the counter.
	/// </summary>
	private void rescued ()
	{
		foreach (Treasure t in _attachedTreasures)
		{
			t.collected();
		}
		_attachedTreasures.Clear();
		_sprite.enabled = false;
		Messenger<Vector3, int>.Broadcast("DAMSEL_COLLECTED_EVENT", this.transform.position, _spriteIndex);
		DisableAllColliders();
		if (_speechBubble.enabled)
		{
			_speechBubble.Hide();
		}

		_isDeadOrCollected = true;
	}

	private void killed (Vector2 hitDirection)
	{
		// Splash points along the hit. Example: a velocity of (0, -5) gives atan2(-5, 0) = -90
		// degrees.
		Quaternion rot = Quaternion.Euler(0, 0, Mathf.Atan2(hitDirection.y, hitDirection.x) * Mathf.Rad2Deg);
		_crushedSplashEffect.emit (transform.position, rot);
		// Crushed treasures are destroyed rather than collected.
		_attachedTreasures.ForEach (t => t.destroy());
		_crushedEffect.emit (transform.position);
		_sprite.playAnim("crushed");
		_isDeadOrCollected = true;
		Messenger<Damsel>.Broadcast("DAMSEL_KILLED_EVENT", this);
		DisableAllColliders();
		if (_speechBubble.enabled)
		{
			_speechBubble.Hide();
		}

		PiecesSocial.Instance.UpdateAndReport("grp.crush100damsels", 1d, false);

		_isDeadOrCollected = true;
		if (_playsSoundsScript)
        {
            // Plays a random sound from the crushed group; its completion callback does nothing.
            _playsSoundsScript.PlayHookedRandomSound(true,
                                                     PlaysSoundsAdvanced.HookTimeUpdateFunc.STANDARD, 
                                      				 FreedOrKilled_SoundComplete, "damsel_crushed", true, 1.0f);
        }
	}

	private void FreedOrKilled_SoundComplete()
    {
    }

	/// <summary>
	/// Disables this object's collider, its parent's, and all colliders found in children,
	/// including this object's own again.
	/// </summary>
	void DisableAllColliders()
	{
		Collider col = gameObject.GetComponent<Collider>();
		if (col != null)
		{
			col.enabled = false;
		}

		if (gameObject.transform.parent != null)
		{
			Collider parentCol = gameObject.transform.parent.GetComponent<Collider>();
			if (parentCol != null)
			{
				parentCol.enabled = false;
			}
		}

		Collider[] childrenCols = gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider childCol in childrenCols)
		{
			if (childCol != null)
			{
				childCol.enabled = false;
			}
		}
	}

	private bool TryCallForHelp()
	{
		// A dead or collected damsel stops calling for help; otherwise this works like the cage:
		// the timer runs while the bubble is hidden and rolls about 61 in 100 after the delay.
		if (_isDeadOrCollected)
		{
			return false;
		}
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
		Vector3 dir = Vector3.up * (_sprite.sprite.height * 0.55f) ;
		dir.x = UnityEngine.Random.Range(-1.22f, 1.22f);
		dir.y += (0.25f * (1.33f - Mathf.Abs(dir.x))); 
		dir.z = -1f;
		return dir;
	}
}
