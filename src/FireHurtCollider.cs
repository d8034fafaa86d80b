/*
 * Turns the Collider on its own object on or off.
 */
using UnityEngine;

public class FireHurtCollider : MonoBehaviour
{
	public void SetActive(bool on)
	{
		GetComponent<Collider>().enabled = on;
	}
}
