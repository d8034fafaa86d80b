/*
 * Fades an EasySprite's tint from a start colour to an end colour over _timeAlive seconds. It then
 * hides and destroys the sprite and removes itself. It does the same at once if the object loses
 * its parent. SetSprite lets a caller swap the sprite and start an optional animation, and it may
 * be called before Start.
 */
using UnityEngine;

public class FadingStickySprite : MonoBehaviour
{
	private float _timer = 0f;
	public Color _startTint = new Color(1f, 1f, 1f, 1f);
	public Color _endTint   = new Color(1f, 1f, 1f, 0f);
	public float _timeAlive = 5f;
	EasySprite _sprite = null;
	Color _currentTint;
	public string _animationName = string.Empty;
	
	private void Start()
	{
		_sprite = gameObject.GetComponent<EasySprite>();
		_currentTint = _startTint;
		_sprite.setColor(_currentTint);
		// A lifetime of 0 disables the component, so the sprite never fades or goes away; a
		// negative lifetime is made positive.
		if (_timeAlive == 0f)
		{
			enabled = false;
		}
		else
		{
			_timeAlive = Mathf.Abs(_timeAlive);
		}
	}
	
	private void TryStartAnimation()
	{
		if (!string.IsNullOrEmpty(_animationName))
		{
			try
			{
				// An unknown animation is caught and its name cleared, so later calls skip it.
				_sprite.playAnim(_animationName);
			}
			catch
			{
				Debug.LogWarning("FadingStickySprite failed to animation \"" + _animationName + "\" for sprite named \"" + _sprite._spriteName + "\" ! Continues without animation.");
				_animationName = string.Empty;
			}
		}
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Once detached from its parent, the sprite is removed without finishing the fade.
		if (transform.parent == null)
		{
			_sprite.setShowing(false);
			Destroy(_sprite);
			DestroyImmediate(this);
			return;
		}
		_timer += Time.smoothDeltaTime;
		if (_timer >= _timeAlive)
		{
			_sprite.setShowing(false);
			Destroy(_sprite); 
			DestroyImmediate(this);
		}
		else
		{
			// Example: lifetime 5 and timer 2 give 0.4, so with the default tints alpha is 0.6.
			float ratio = Mathf.Clamp01(_timer / _timeAlive);
			_currentTint = Color.Lerp(_startTint, _endTint, ratio);
			_sprite.setColor(_currentTint);
		}
	}

	public void SetSprite(string spriteName, string animationName)
	{
		// The sprite is looked up here too, because this may run before Start. Until Start applies
		// _startTint, _currentTint still holds the default colour.
		if (_sprite == null)
		{
			_sprite = gameObject.GetComponent<EasySprite>();
		}
		if (_sprite == null)
		{
			return;
		}
		_sprite.initSprite(spriteName);
		_sprite.setColor(_currentTint);
		_animationName = animationName;
		TryStartAnimation();
	}
}
