// Plain stand-in of the sprite renderer the game draws with (Sprite and SpriteManager). Nothing is
// drawn: a sprite is a blank placeholder, and every placeholder animation lasts one second.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Sprite
{
	public string name;
	public GameObject client;
	public float width, height;
	public int layer, drawLayer;
	public bool animated, hidden;
	public Vector3 offset;
	public Color color = new Color(1f, 1f, 1f, 1f);
	public SpriteManager manager;
	public string animation;
	bool _loop;
	float _animationTime;
	Action _animCompleteDelegate;

	public void SetOffset(Vector3 offset) { this.offset = offset; }

	public void PlayAnim(string name, bool loop)
	{
		animation = name;
		_loop = loop;
		_animationTime = 0f;
	}

	// Called when an animation that does not loop has ended.
	public void SetAnimCompleteDelegate(Action d) { _animCompleteDelegate = d; }

	internal void step(float seconds)
	{
		if (!animated || animation == null || (_animationTime += seconds) < 1f)
		{
			return;
		}
		_animationTime -= 1f;
		if (!_loop)
		{
			animation = null;
			if (_animCompleteDelegate != null) _animCompleteDelegate();
		}
	}
}

public class SpriteManager : MonoBehaviour
{
	public readonly List<Sprite> sprites = new List<Sprite>();

	public Sprite AddSprite(string name, GameObject client, float width, float height)
	{
		Sprite s = new Sprite { name = name, client = client, width = width, height = height, manager = this };
		sprites.Add(s);
		return s;
	}

	public void RemoveSprite(Sprite s) { sprites.Remove(s); }

	public void SortDrawingOrder() { sprites.Sort((a, b) => a.drawLayer.CompareTo(b.drawLayer)); }

	void Update()
	{
		foreach (Sprite s in sprites.ToArray())
		{
			s.step(Time.deltaTime);
		}
	}
}
