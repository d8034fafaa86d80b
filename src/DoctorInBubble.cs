/*
 * Animates the doctor inside the bubble. Each frame it either runs the death sequence or tries a
 * random laugh and bobs along the gravity direction. The bubble drives it through Rotate, which
 * pauses hovering while turning, and through hurt and die. die plays the outro, stops the
 * helicopter loop and starts the escape. A short shake follows, and then the doctor flies up with
 * rising speed. Each finished animation either starts a laugh or goes back to idle.
 */
using UnityEngine;

[RequireComponent(typeof(EasySprite))]
[RequireComponent(typeof(PlaysSoundsAdvanced))]
public class DoctorInBubble : MonoBehaviour
{
	private const float minTimeBetweenLaughs = 7f;
	/// <summary>
	/// Upward speed at the start of the escape; it then grows by 20 per second.
	/// </summary>
	public float _startEscapeVelocity;
	public float _hoverHeight;
	public float _hoverTimeScale;
	public float _pauseBeforeEscape;
	EasySprite _sprite = null;
	Sprite _propellerSprite = null;
	Transform _transform = null;
	PlaysSoundsAdvanced _soundPlayer = null;
	PlaysSounds _helicopterLoopSound = null;
	bool _hoverIsActive = true;
	bool _isDead = false;
	bool _isDying = false;
	float _hoverTimer = 0f;
	float _deathTimer = 0f;
	float _escapeVelocity = 0f;
	float laughingTimer = 0;
	bool isLaughing = false;
	float laughingTimerMax = minTimeBetweenLaughs;
	/// <summary>
	/// The roll is an integer from 0 to 99, so 0 to 33 pass, about 34 in 100.
	/// </summary>
	int chanceToStartLaugh = 33; // in percent

	// Use this for initialization
	void Start ()
	{
		_sprite = GetComponent<EasySprite>();
		_transform = transform;
		
		// Cancels the bubble's scale so the doctor keeps its size. Example: a parent scale of 2
		// gives 0.5.
		float scale = 1f / _transform.parent.localScale.x;
		_transform.localScale = new Vector3(scale, scale, 1f);
		
		// Propeller
		_propellerSprite = SpriteLoader.addSprite("propeller", gameObject, false, 1f, 1f, 0, true, 0);
		// The propeller is one draw layer below the doctor and offset below him.
		_propellerSprite.drawLayer = _sprite._drawLayer - 1;
		_propellerSprite.SetOffset(new Vector3(0f, -1.3f, 0f));
		_propellerSprite.PlayAnim("idle", false);
		
		// Doctor
		_sprite.sprite.SetAnimCompleteDelegate(animationComplete);
		_sprite.playAnim("idle");

		// Starts half a second short of the limit, so the first laugh roll comes soon after
		// spawning.
		laughingTimer = laughingTimerMax - 0.5f;
		TryStartLaughing();

		_soundPlayer = gameObject.GetComponent<PlaysSoundsAdvanced>();
		if (_soundPlayer == null)
		{
			Debug.LogError("DoctorInBubble failed to find it's PlaySoundsAdvanced-script !");
		}
		
		_helicopterLoopSound = gameObject.GetComponent<PlaysSounds>();
		if (_helicopterLoopSound == null)
		{
			Debug.LogError("DoctorInBubble failed to find it's PlaySounds-script for helicopter loop sfx !");
		}
	}
	
	public void hurt()
	{
		_sprite.playAnim("hurt");

		if (_soundPlayer)
        {
            _soundPlayer.PlayRandomSound("drBubble_hurt", true, false);
        }
		
		// Getting hurt restarts the wait before the next laugh.
		laughingTimer = 0f;
	}

	public void die()
	{
		_sprite.playAnim("outro");
		_isDying = true;
		
		if (_helicopterLoopSound != null)
		{
			_helicopterLoopSound.StopSound();
		}

		if (_soundPlayer != null)
		{
			_soundPlayer.PlayHookedRandomSound(true,
		                                       PlaysSoundsAdvanced.HookTimeUpdateFunc.STANDARD, 
		                                       DeathSoundComplete, "drBubble_death", true, 1.0f);
		}
		// _isDying makes Update switch from hover and laughter to the death sequence from the next
		// frame.
		_escapeVelocity = _startEscapeVelocity;
	}
	
	void DeathSoundComplete()
	{
		_isDying = true;
		_isDead = true;
	}
	
	private bool TryStartLaughing()
	{
		if (_isDead || _isDying)
		{
			return false;
		}
		
		// Update calls this every frame, so a laugh's flag is cleared on the next frame and the
		// timer starts again from 0. The wait therefore includes the sound length set below.
		if (isLaughing)
		{
			isLaughing = false;
			laughingTimer = 0f;
		}
		else
		{
			laughingTimer += Time.deltaTime;
			if (laughingTimer >= laughingTimerMax)
			{
				int chance = (int)Random.Range(0f, 100f);
				if (chance <= chanceToStartLaugh)
				{
					if (_soundPlayer)
                    {
                        laughingTimerMax = 0f;
                        // The out value is the sound's length; 0 or less means nothing played, so
                        // no laugh starts. Example: a 2-second laugh gives a next wait of 2 plus 7
                        // to 13.16 seconds.
                        _soundPlayer.PlayRandomSound("drBubble_laugh", true, false, out laughingTimerMax);
                        if (laughingTimerMax > 0f)
                        {
                            laughingTimerMax += minTimeBetweenLaughs * Random.Range(1f, 1.88f);
                            _sprite.playAnim("laugh");
                            isLaughing = true;
                            return true;
                        }
						else
						{
							return false;
						}
                    }
					else
					{
	                    laughingTimerMax = minTimeBetweenLaughs * Random.Range(1f, 1.88f);
	                    _sprite.playAnim("laugh");
						isLaughing = true;
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Called when any doctor animation ends.
	/// </summary>
	void animationComplete()
	{
		if (!TryStartLaughing())
		{
			_sprite.playAnim("idle");
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (_isDying)
		{
			updateDeathSequence();
		}
		else
		{
			TryStartLaughing();
			updateHover();
		}
	}

	public void StartHovering()
	{
		_hoverIsActive = true;
	}
	
	public void PauseHover()
	{
		_hoverIsActive = false;
	}
	
	/// <summary>
	/// Turns under 0.1 degrees resume hovering and larger ones pause it; skipRotation only
	/// suppresses the turn itself.
	/// </summary>
	public void Rotate(float rotationAngle, bool skipRotation = false)
	{
		if (Mathf.Abs(rotationAngle) < 0.1f)
		{
			StartHovering();
		}
		else
		{
			PauseHover();
		}
		if (!skipRotation)
		{
			transform.Rotate(Vector3.forward, rotationAngle);
		}
	}

	void updateHover()
	{
		if (_hoverIsActive)
		{
			// The phase wraps within 0 to 1. The position is set fresh each frame as an offset
			// along the normalized gravity, so it does not drift.
			_hoverTimer = (_hoverTimer + Time.deltaTime * _hoverTimeScale) % 1f;
			_transform.localPosition = Physics.gravity.normalized * (SinusLookup.getSinus(_hoverTimer) * _hoverHeight);
		}
	}
	
	void updateDeathSequence()
	{
		_deathTimer += RealTime.deltaTime;
		
		if (_deathTimer >= _pauseBeforeEscape)
		{
			// After the pause the speed grows by 20 per second and the doctor moves up along his
			// own y axis.
			_escapeVelocity += RealTime.deltaTime*20f;
			_transform.Translate(0f, _escapeVelocity * RealTime.deltaTime, 0f);
		}
		// Between 1.2 seconds and the pause, x is jittered by up to 0.02 as a shake. If the pause
		// is 1.2 or less, there is no shake.
		if (_deathTimer > 1.2f && _deathTimer < _pauseBeforeEscape)
		{
			Vector3 pos = _transform.localPosition;
			pos.x = UnityEngine.Random.Range(-0.02f, 0.02f);
			_transform.localPosition = pos;
		}
	}
	
	void OnDestroy()
	{
		// The propeller was added to a sprite manager by hand, so it is removed there as well.
		if (_propellerSprite != null)
		{
			_propellerSprite.manager.RemoveSprite(_propellerSprite);
		}
	}
}
