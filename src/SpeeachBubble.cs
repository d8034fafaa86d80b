using UnityEngine;

/// <summary>
/// A speech bubble, the EasySprite of its object, shown for _showTime seconds at a time.
/// </summary>
[RequireComponent(typeof(EasySprite))]
public class SpeeachBubble : MonoBehaviour
{
	public const string NameOfTransform = "SpeechBubble";
	public float _showTime = 2f;
	EasySprite _sprite = null;
	float _showTimer = 0f;

	public AudioSource AudioSrc { get; set; }

	void Awake()
	{
		_sprite = GetComponent<EasySprite>();
	}

	public void Show(Vector3 offset)
	{
		transform.localPosition = offset;
		_sprite.setShowing(true);
		_showTimer = _showTime;
		if (AudioSrc != null)
		{
			AudioSrc.Play();
		}
	}

	public void Hide()
	{
		_sprite.setShowing(false);
		_showTimer = 0f;
	}

	public bool SpriteIsShowing()
	{
		return !_sprite.sprite.hidden;
	}

	void Update()
	{
		if (_showTimer > 0f)
		{
			_showTimer -= Time.deltaTime;
			if (_showTimer <= 0f)
			{
				Hide();
			}
		}
	}
}
