/*
 * Removes its object, broadcasting TREASURE_COLLECTED_EVENT first only when collected.
 */
using UnityEngine;

public class Treasure : MonoBehaviour
{
	public void collected()
	{
		Messenger<Treasure>.Broadcast("TREASURE_COLLECTED_EVENT", this);
		Destroy(gameObject);
	}

	public void destroy()
	{
		Destroy(gameObject);
	}
}
