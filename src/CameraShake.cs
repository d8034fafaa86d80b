/*
 * Shakes a camera for a set time. StartShake adds or reuses the component and records the rest
 * position only while no shake runs, so a restart keeps the first rest position. Update jumps to a
 * random offset each interval, then restores the rest position and disables itself.
 */
using UnityEngine;

/// <summary>
/// Moves its camera to a random offset within ±amount every interval seconds, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
	float _time, _amount, _interval, _intervalTimer;
	Vector3 _restPosition;

	public static void StartShake(Camera camera, float time, float amount, float interval)
	{
		CameraShake shake = camera.GetComponent<CameraShake>();
		if (shake == null)
		{
			shake = camera.gameObject.AddComponent<CameraShake>();
			shake.enabled = false;
		}
		if (!shake.enabled)
		{
			shake._restPosition = camera.transform.position;
		}
		shake._time = time;
		shake._amount = amount;
		shake._interval = interval;
		shake._intervalTimer = 0f;
		shake.enabled = true;
	}

	void Update()
	{
		_time -= Time.deltaTime;
		_intervalTimer -= Time.deltaTime;
		if (_time <= 0f)
		{
			transform.position = _restPosition;
			enabled = false;
		}
		else if (_intervalTimer <= 0f)
		{
			// Adding the interval, instead of setting it, keeps the jumps evenly spaced when a
			// frame overshoots.
			_intervalTimer += _interval;
			transform.position = _restPosition + new Vector3(Random.Range(-_amount, _amount), Random.Range(-_amount, _amount), 0f);
		}
	}
}
