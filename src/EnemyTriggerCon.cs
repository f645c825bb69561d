/*
 * Relays "Hole" contacts from this collider to its EnemyController: a controller hit queues
 * ClickJump, while entering a trigger calls Jump at once.
 */
using UnityEngine;

public class EnemyTriggerCon : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.gameObject.tag == "Hole")
		{
			this.enemyCtl.ClickJump();
		}
	}

	private void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Hole")
		{
			this.enemyCtl.Jump();
		}
	}

	public EnemyController enemyCtl;
}
