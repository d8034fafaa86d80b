using UnityEngine;

/// <summary>
/// An animated sprite of its object, hidden while this component is disabled.
/// </summary>
public class EasySprite : MonoBehaviour
{
	public string _spriteName = string.Empty;
	public int _drawLayer = 0;
	[HideInInspector]
	public Sprite sprite = null;

	void Awake()
	{
		if (sprite == null && !string.IsNullOrEmpty(_spriteName))
		{
			initSprite(_spriteName);
		}
	}

	public void initSprite(string spriteName)
	{
		removeSprite();
		_spriteName = spriteName;
		sprite = SpriteLoader.addSprite(spriteName, gameObject, !enabled, 1f, 1f, 0, true, _drawLayer);
	}

	/// <summary>
	/// Plays the animation once; the sprite's complete delegate is called when it ends.
	/// </summary>
	public void playAnim(string animationName)
	{
		sprite.PlayAnim(animationName, false);
	}

	public void setShowing(bool showing)
	{
		sprite.hidden = !showing;
	}

	public void setColor(Color color)
	{
		sprite.color = color;
	}

	void OnEnable()
	{
		if (sprite != null) sprite.hidden = false;
	}

	void OnDisable()
	{
		if (sprite != null) sprite.hidden = true;
	}

	void OnDestroy()
	{
		removeSprite();
	}

	void removeSprite()
	{
		if (sprite != null)
		{
			sprite.manager.RemoveSprite(sprite);
			sprite = null;
		}
	}
}
