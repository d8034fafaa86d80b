using UnityEngine;

/// <summary>
/// Makes the game's sprites in the one SpriteManager, which it creates on first use.
/// </summary>
public static class SpriteLoader
{
	static SpriteManager _manager = null;

	static SpriteManager manager
	{
		get
		{
			if (!_manager)
			{
				_manager = new GameObject("SpriteManager").AddComponent<SpriteManager>();
			}
			return _manager;
		}
	}

	public static Sprite addSprite(string name, GameObject owner, bool hidden, float width, float height, int layer, bool animated, int drawLayer)
	{
		Sprite sprite = manager.AddSprite(name, owner, width, height);
		sprite.hidden = hidden;
		sprite.layer = layer;
		sprite.animated = animated;
		sprite.drawLayer = drawLayer;
		return sprite;
	}

	public static void sortDrawingOrder(bool descending)
	{
		manager.SortDrawingOrder();
		if (descending)
		{
			manager.sprites.Reverse();
		}
	}
}
