/*
 * Spins the object 8 degrees per frame around its local y axis.
 */
using UnityEngine;

public class FanController : MonoBehaviour
{
	private void Update()
	{
		base.transform.Rotate(new Vector3(0f, 8f, 0f), 8f);
	}
}
