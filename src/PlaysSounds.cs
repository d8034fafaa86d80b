using UnityEngine;

/// <summary>
/// Plays and stops the AudioSource of its object.
/// </summary>
public class PlaysSounds : MonoBehaviour
{
	public void PlaySound()
	{
		GetComponent<AudioSource>().Play();
	}

	public void StopSound()
	{
		GetComponent<AudioSource>().Stop();
	}
}
