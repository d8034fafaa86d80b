/*
 * Drives a bubble that carries the doctor and can be burst by lasers. While it has health left,
 * each frame it ticks the sticky cooldown and, about once a second, casts four short rays to push
 * itself away from nearby walls. On that push it plays a sound; on every other frame it applies
 * its own gravity and turns the doctor toward the gravity direction. Laser triggers call hurt,
 * which lowers health from three; the last hit swaps to the burst sprite, kills the doctor and
 * scatters smear particles. The scale is saved and loaded as one level attribute that sets both x
 * and y.
 */
using UnityEngine;
using System.Collections;

public class Bubble : LevelObject
{
	/// <summary>
	/// Seconds that must pass after _okToCreateSticky is cleared before Update sets it again.
	/// </summary>
	const float _timeBetweenSticky = 0.5f;
	const string StickyUrl = "BubbleSticky";
	/// <summary>
	/// Impulse added per blocked direction on each once-a-second wall check; at 0 the check never
	/// counts as a correction, so gravity runs every frame.
	/// </summary>
	public float _wallCorrectionForce = 0f;
	/// <summary>
	/// Must be assigned, since rotateTowards, hurt and die call it without a null check.
	/// </summary>
	public DoctorInBubble _doctor = null;
	public bool _isAffectedByGravity = false;
	/// <summary>
	/// Clamped to the range 0 to 1 in Start.
	/// </summary>
	public float _gravityPower = 1.0f;
	
	float _timer = 0f;
	Transform _transform = null;
	EasySprite _bubbleSprite = null;
	EasySprite _bubbleBurstSprite = null;
	/// <summary>
	/// Hits left: the first two hurt the doctor, the third bursts the bubble.
	/// </summary>
	int _health = 3;
	bool _rotationAllowed = true;
	float _currentRotationSpeed = 0f;
	PlaysSounds _playsSoundsScript = null;
	
	bool _okToCreateSticky = true;
	float _stickyCreationTimer = 0f;
	
	CachedParticleEmitter _smearEffect = null;
	int _numSmearsMax = 0;

	/// <summary>
	/// When false, rotateTowards still calls the doctor's Rotate, so hovering still pauses and
	/// resumes, but the doctor is not turned.
	/// </summary>
	[HideInInspector]
	public bool RotationAllowed
	{
		private get { return _rotationAllowed; }
		set { _rotationAllowed = value; }
	}

	public override void Start()
	{
		base.Start();
		_transform = this.transform;
		
		_bubbleSprite = _transform.Find("WholeBubble").GetComponent<EasySprite>();
		_bubbleBurstSprite = _transform.Find("BurstBubble").GetComponent<EasySprite>();
		
		_bubbleBurstSprite.setShowing(false);
		_bubbleBurstSprite.sprite.SetAnimCompleteDelegate(burstAnimationOver);
		
		_smearEffect = gameObject.transform.Find("SmearParticleSystem").GetComponent<CachedParticleEmitter>();
		// One smear is emitted per slot of the smear cache, so every slot is used on a burst.
		_numSmearsMax = gameObject.transform.Find("SmearParticleSystem").GetComponent<ObjectCache>()._numberOfSlots;

		// Copies x into y so the bubble stays round and the up/down and left/right rays have the
		// same length.
		Vector3 scale = _transform.localScale;
		scale.y = scale.x;
		_transform.localScale = scale;

		_gravityPower = Mathf.Clamp01(_gravityPower);
		_playsSoundsScript = GetComponent<PlaysSounds>();
		if (_playsSoundsScript == null)
		{
			Debug.LogWarning("Bubble failed to find it's PlaysSounds-script !");
		}
	}

	// Update is called once per frame
	public void Update ()
	{
		// A burst bubble stops moving and turning itself.
		if (_health > 0)
		{
			if (!_okToCreateSticky)
			{
				_stickyCreationTimer += Time.smoothDeltaTime;
				if (_stickyCreationTimer >= _timeBetweenSticky)
				{
					_okToCreateSticky = true;
				}
			}
			
			if (updateWallCorrection())
			{
				_playsSoundsScript.PlaySound();
			}
			else
			{
				updateGravity();
			}
		}
	}
	
	void updateGravity()
	{
		if (_isAffectedByGravity)
		{
			// The change is applied each Update as a velocity change. Example: gravity (0, -9.81),
			// fixed step 0.02, power 1 gives 9.82 * 0.02 * 9.81, about -1.93 on y per call.
			Vector3 offSet = 9.82f * Time.fixedDeltaTime * _gravityPower * Physics.gravity;
			rigidbody.AddForce(offSet.x, offSet.y, 0f, ForceMode.VelocityChange);
		}
		
		// Angle whose rotation points the doctor along gravity. Gravity (0, -9.81) gives -180 +
		// 180 = 0; gravity to the right (9.81, 0) gives -90 + 180 = 90.
		float targetAngle = -Mathf.Atan2(Physics.gravity.x, Physics.gravity.y) * Mathf.Rad2Deg + 180f;
		rotateTowards(targetAngle);
	}
	
	void rotateTowards(float angle)
	{
		float rotateAmount = 0f;
		float thisAngle = _doctor.transform.rotation.eulerAngles.z;
		// The difference is wrapped into -180 to 180 so the doctor turns the short way. Example:
		// current 350, target 10 gives -340, which becomes +20.
		float targetAngle = angle % 360f;
		float diffAngle = targetAngle - thisAngle;
		if (diffAngle > 180f)
		{
			diffAngle -= 360f;
		}
		else if (diffAngle < -180f)
		{
			diffAngle += 360f;
		}
		
		// Speed grows by 50 degrees per second each second, up to 70, and is also capped at five
		// times the remaining angle, so it slows down near the target. Example: 4 degrees left
		// caps it at 20 degrees per second.
		float rotationSpeedTargetSpeed = Mathf.Abs(diffAngle) * 5f;
		float maxSpeed = 70f;
		float rotationSpeedAccelerateSpeed = 50f;
		_currentRotationSpeed += rotationSpeedAccelerateSpeed * Time.deltaTime;
		_currentRotationSpeed = Mathf.Min(Mathf.Min(maxSpeed, rotationSpeedTargetSpeed), _currentRotationSpeed);
		rotateAmount = _currentRotationSpeed * Mathf.Sign(diffAngle);
		rotateAmount *= Time.deltaTime;
		// When the step would overshoot the target, only the remaining angle is turned, so the
		// doctor settles on it.
		if ((rotateAmount < 0f && rotateAmount < diffAngle) ||
		    (rotateAmount > 0f && rotateAmount > diffAngle))
		{
			rotateAmount = diffAngle;
		}
		_doctor.Rotate(rotateAmount, !RotationAllowed);
	}
	
	/// <summary>
	/// Runs its rays only when the one-second timer rolls over and keeps the leftover time. It
	/// returns true only on that tick, and only if the pushes add up to at least 0.1; walls on
	/// opposite sides cancel out.
	/// </summary>
	bool updateWallCorrection()
	{
		_timer += Time.deltaTime;
		if (_timer >= 1f)
		{
			_timer -= 1f;
			float x = 0f;
			float y = 0f;
			RaycastHit hit = new RaycastHit();
			// Each ray is three quarters of the scale long from the centre; a hit above pushes
			// down, a hit below pushes up, and likewise on the x axis.
			if (Physics.Raycast(_transform.position, Vector3.up, out hit, _transform.localScale.y * 0.75f))
			{
				y -= _wallCorrectionForce;
			}
			if (Physics.Raycast(_transform.position, -Vector3.up, out hit, _transform.localScale.y * 0.75f))
			{
				y += _wallCorrectionForce;
			}
			if (Physics.Raycast(_transform.position, Vector3.right, out hit, _transform.localScale.x * 0.75f))
			{
				x -= _wallCorrectionForce;
			}
			if (Physics.Raycast(_transform.position, -Vector3.right, out hit, _transform.localScale.x * 0.75f))
			{
				x += _wallCorrectionForce;
			}
			if (rigidbody != null)
			{
				rigidbody.AddForce(x, y, 0, ForceMode.Impulse);
			}
			
			float sum = Mathf.Abs(x) + Mathf.Abs(y);
			return sum >= 0.1f;
		}
		return false;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// A treasure is destroyed on contact, and the laser check is skipped for it.
		if (other.CompareTag("Treasure") == true)
		{
			Treasure t = other.GetComponent<Treasure>();
			if (t != null)
			{
				t.destroy();
				return;
			}
		}
		if (other.CompareTag("LaserBeam"))
		{
			other.gameObject.SendMessageUpwards("bubbleCollision");
			hurt(other.transform.position);
		}
	}
	
	/// <summary>
	/// Health 3 goes to 2 and then 1 with a knock-back, and 0 means the bubble dies. The event is
	/// broadcast in both cases, with the died flag set only on the killing hit.
	/// </summary>
	private void hurt(Vector3 hurterPosition)
	{
		// A burst bubble takes no more hits.
		if (_health <= 0)
		{
			return;
		}
		_health--;
		bool died = false;
		if (_health <= 0)
		{
			died = true;
			CameraShake.StartShake(Camera.main, 0.33f, 0.2f, 0.08f);
			die();
		}
		else
		{
			//for stopping bubble rolling directly afterwards
			Vector2 normalizedVelocityBubble = -rigidbody.velocity.normalized;
			// An impulse of size 2 against the current motion; a bubble at rest gets no push.
			rigidbody.AddForce(normalizedVelocityBubble * 2f, ForceMode.Impulse);

			_doctor.hurt();
			CameraShake.StartShake(Camera.main, 0.33f, 0.2f, 0.08f);
		}
		Messenger<Vector3, bool>.Broadcast("BUBBLE_HURT_EVENT", hurterPosition, died);
	}
	
	private void die()
	{
		_bubbleSprite.setShowing(false);
		_bubbleBurstSprite.setShowing(true);
		_bubbleBurstSprite.playAnim("burst");
		_doctor.die();

		CreateSmears();

		// Adds one to a social progress counter.
		PiecesSocial.Instance.UpdateAndReport("grp.beatDrBubbleOnce", 1d, false);
	}

	private void CreateSmears()
	{
		// Each smear goes in a random direction from the square -1..1 and at a distance of the
		// sprite's half width times 0.7 to 1.7. Example: radius 2, direction (1, 0) and factor 1.2
		// place it 2.4 to the right, rotated 0 degrees.
		float radius = (_bubbleSprite.sprite.width / 2.0f);
		for (int i = 0; i < _numSmearsMax; i++)
		{
			float xx = Random.Range(-1f, 1f);
			float yy = Random.Range(-1f, 1f);
			float power = radius * Random.Range(0.7f, 1.7f);
			CreateSmear(new Vector2(xx, yy), power);
		}
	}
	
	private void CreateSmear(Vector2  hitDirection, float force)
	{
		Vector3 direction = new Vector3(hitDirection.x, hitDirection.y, 0);
		Quaternion rot = Quaternion.Euler(0, 0, Mathf.Atan2(hitDirection.y, hitDirection.x) * Mathf.Rad2Deg);
		_smearEffect.emit(this.transform.position + (direction * force), rot);
		
	}
	
	/// <summary>
	/// Burst-animation callback; the whole sprite is already hidden, so after this nothing of the
	/// bubble is drawn.
	/// </summary>
	private void burstAnimationOver()
	{
		_bubbleBurstSprite.setShowing(false);
	}
	
	/// <summary>
	/// Saves only the x scale, which setOtherAttributes parses back into equal x and y with z set
	/// to 1.
	/// </summary>
	public override string getOtherAttributes()
	{
		string[] atts = new string[]{"scale"};
		string[] attValues = new string[1];
		attValues[0] = transform.localScale.x.ToString();
		return getParsedOtherAttributes(atts, attValues);
	}
	
	protected override void setOtherAttributes(System.Collections.Hashtable attributes) 
	{
		float scale = float.Parse(attributes["scale"] as string);
		transform.localScale = new Vector3(scale, scale, 1);
	}
	
	
	public void OnDestroy()
	{
	}
}
