/*
 * Does the same trigger push, but logs only matching tags and scales the push a hundredfold.
 */
using UnityEngine;

public class HingeJointConRed : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player" || col.gameObject.tag == "Enemy")
		{
			Debug.Log(col.gameObject.tag);
			// Forward minus up has length √2, so this changes the speed by about 141, whatever the
			// body's mass.
			base.GetComponent<Rigidbody>().AddForce((base.transform.forward - base.transform.up) * 100f, ForceMode.VelocityChange);
		}
	}
}
