using UnityEngine;

/// <summary>
/// A ring of inactive child objects, made in Awake and handed out in turn.
/// </summary>
public class ObjectCache : MonoBehaviour
{
	public int _numberOfSlots = 10;
	GameObject[] _objects = null;
	int _next = 0;

	void Awake()
	{
		_objects = new GameObject[_numberOfSlots];
		for (int i = 0; i < _numberOfSlots; i++)
		{
			_objects[i] = new GameObject(gameObject.name + " " + i);
			_objects[i].transform.parent = transform;
			_objects[i].active = false;
		}
	}

	public GameObject getNextObject()
	{
		GameObject next = _objects[_next];
		_next = (_next + 1) % _objects.Length;
		return next;
	}

	/// <summary>
	/// Destroys the cached objects; public so that an owner can release them by hand, and a second
	/// call does nothing.
	/// </summary>
	public void OnDestroy()
	{
		if (_objects != null)
		{
			foreach (GameObject go in _objects)
			{
				Destroy(go);
			}
			_objects = null;
		}
	}
}
