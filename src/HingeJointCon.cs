/*
 * Kicks this object's Rigidbody along forward minus up when a Player- or Enemy-tagged collider
 * enters its trigger.
 */
using UnityEngine;

public class HingeJointCon : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnTriggerEnter(Collider col)
	{
		// Logs the tag of every collider entering the trigger, even ones that get no push.
		Debug.Log(col.gameObject.tag);
		if (col.gameObject.tag == "Player" || col.gameObject.tag == "Enemy")
		{
			// VelocityChange ignores mass, and forward minus up is not normalized, so the speed
			// changes by about 1.41 (√2) along that diagonal.
			base.GetComponent<Rigidbody>().AddForce((base.transform.forward - base.transform.up) * 1f, ForceMode.VelocityChange);
		}
	}
}
