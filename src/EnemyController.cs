/*
 * Drives a computer-controlled runner. Each Update moves a CharacterController forward along local
 * z, using GameConroller.timeEnemy as its per-frame time step, and applies its own vertical
 * change. It tilts the body by comparing the heights of the last two "Stage" objects touched.
 * Jumps come from the "d" key, from ClickJump (queued by trigger zones) or from JumpFree. A "Wall"
 * hit, a "StageEnd" trigger, PlayerBicCon or too long in the air marks it dead and notifies
 * StageGenerator and BroadCastController. After that, Death only lets it fall. Start resolves
 * every collaborator by tag, so it must run before the other methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	public bool IsDead()
	{
		return this.isDead;
	}

	/// <summary>
	/// Seeds flatYList with two zeros. The tilt comparison in Update and the add-then-remove in
	/// OnControllerColliderHit both rely on exactly two entries.
	/// </summary>
	private void Start()
	{
		this.controller = base.GetComponent<CharacterController>();
		this.animator = base.GetComponent<Animator>();
		this.animator.SetTrigger("run");
		this.playerOb = GameObject.FindGameObjectWithTag("Player");
		this.playerCtl = this.playerOb.GetComponent<PlayerController>();
		this.flatYList.Add(0f);
		this.flatYList.Add(0f);
		this.isDead = false;
		this.deadCnt = 300;
		this.animator.SetBool("dead", false);
		this.timerWait = 0.54f;
		// Used only until the first live Update replaces it with gameCtl.timeEnemy.
		this.timeDelta = Time.deltaTime;
		this.groundTime = 0f;
		this.stage = GameObject.FindGameObjectWithTag("StageGene");
		this.sgGene = this.stage.GetComponent<StageGenerator>();
		this.broad = GameObject.FindGameObjectWithTag("Broadcast");
		this.broadcast = this.broad.GetComponent<BroadCastController>();
		this.broadcast.getBroadcastEnemyAppear();
		this.cameraOb = GameObject.FindGameObjectWithTag("MainCamera");
		this.cameraCtl = this.cameraOb.GetComponent<CameraController>();
		this.soundOb = GameObject.FindGameObjectWithTag("SoundCtl");
		this.soundCtl = this.soundOb.GetComponent<SoundController>();
		this.gameCtlOb = GameObject.FindGameObjectWithTag("GameController");
		this.gameCtl = this.gameCtlOb.GetComponent<GameConroller>();
		this.isSpring = false;
		this.isWater = false;
		this.isFan = false;
		this.isClickJump = false;
	}

	/// <summary>
	/// Counts deadCnt down from 300, so the body keeps falling for at most 300 calls. Forward
	/// motion is zeroed and gravity is scaled by 1.8; once deadCnt reaches 0 the body stays put.
	/// </summary>
	private void Death()
	{
		if (this.deadCnt > 0)
		{
			this.deadCnt--;
			this.moveDirection.z = 0f;
			this.moveDirection.y = this.moveDirection.y - this.gravity * this.timeDelta * 1.8f;
			Vector3 globalDirection = base.transform.TransformDirection(this.moveDirection);
			this.controller.Move(globalDirection * this.timeDelta);
		}
	}

	private void Update()
	{
		// Airborne timeout. groundTime sums timeDelta and is reset on landing, so at a step of
		// 0.008 it takes about 750 airborne frames to pass 6.
		if (!this.isDead && this.groundTime > 6f)
		{
			this.isDead = true;
			this.sgGene.isEnemyDead();
			this.broadcast.getBroadcastEnemyDead();
			this.Death();
			return;
		}
		// timerJump uses real Time.deltaTime, unlike movement, so the 0.54 timerWait double-jump
		// window is in seconds.
		this.timerJump += Time.deltaTime;
		this.groundTime += this.timeDelta;
		if (this.isDead)
		{
			this.Death();
			return;
		}
		this.timeDelta = this.gameCtl.timeEnemy;
		if (this.controller.isGrounded)
		{
			this.countJump = 0;
			this.groundTime = 0f;
			// flatYList[0] is the older stage height and [1] the newer one. Older higher pitches
			// the body 18 degrees, older lower pitches it -12, and equal levels it.
			if (this.flatYList[0] > this.flatYList[1])
			{
				this.charBody.transform.rotation = Quaternion.Euler(new Vector3(18f, 0f, 0f));
			}
			else if (this.flatYList[0] < this.flatYList[1])
			{
				this.charBody.transform.rotation = Quaternion.Euler(new Vector3(-12f, 0f, 0f));
			}
			else
			{
				this.charBody.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			}
			if (this.isJump)
			{
				this.soundCtl.PlaySe("landing");
				// lastMoveY is the vertical speed recorded before the previous Move. For example,
				// -16 falls into the -15 branch and bounces with y = 4.
				if (this.lastMoveY < -20f)
				{
					this.moveDirection.y = 7f;
				}
				else if (this.lastMoveY < -15f)
				{
					this.moveDirection.y = 4f;
				}
				else if (this.lastMoveY < -12f)
				{
					this.moveDirection.y = 3f;
				}
				else
				{
					this.moveDirection.y = 2f;
				}
				this.soundCtl.PlaySe("landing");
				this.animator.SetTrigger("land");
				this.isJump = false;
				this.animator.SetBool("jump", false);
			}
		}
		// Jump clears isClickJump first, so one ClickJump yields exactly one jump attempt.
		if (Input.GetKeyDown("d") || this.isClickJump)
		{
			this.Jump();
		}
		// Forward speed grows by accelerationZ * timeDelta and then gets one cap per frame. Spring
		// takes priority over water, water over fan, and fan over the normal case.
		float moveZ = this.moveDirection.z + this.accelerationZ * this.timeDelta;
		if (this.isSpring)
		{
			this.charBody.transform.rotation = Quaternion.Euler(new Vector3(330f, 0f, 0f));
			// Spring is a one-shot flag: the cap rises to ten times speedZ for this frame only.
			this.moveDirection.z = Mathf.Clamp(moveZ * 1.5f, 0f, this.speedZ * 10f);
			this.isSpring = false;
			this.moveDirection.y = this.moveDirection.y - 0.8f;
		}
		else if (this.isWater)
		{
			// Water halves the cap. The flag is cleared here and set again by OnTriggerStay while
			// still inside.
			this.moveDirection.z = Mathf.Clamp(moveZ, 0f, this.speedZ / 2f);
			this.isWater = false;
			this.moveDirection.y = this.moveDirection.y - 0.8f;
		}
		else if (this.isFan)
		{
			this.charBody.transform.rotation = Quaternion.Euler(new Vector3(330f, 0f, 0f));
			// isFan stays set until OnTriggerExit. OnTriggerStay keeps resetting y to 8.6, and
			// this larger 4.6 drop offsets that lift.
			this.moveDirection.z = Mathf.Clamp(moveZ, 0f, this.speedZ / 1.6f);
			this.moveDirection.y -= 4.6f;
		}
		else
		{
			this.moveDirection.z = Mathf.Clamp(moveZ, 0f, this.speedZ);
			// The normal fall is a fixed 0.8 per frame. The gravity field is used only by Death.
			this.moveDirection.y = this.moveDirection.y - 0.8f;
		}
		this.lastMoveY = this.moveDirection.y;
		Vector3 globalDirection = base.transform.TransformDirection(this.moveDirection);
		this.controller.Move(globalDirection * this.timeDelta);
		if (this.controller.isGrounded)
		{
			// Zeroes vertical speed on contact so the downward speed does not keep accumulating
			// while on the ground.
			this.moveDirection.y = 0f;
		}
		if (!this.isDead)
		{
			this.animator.SetBool("run", this.moveDirection.z > 0f);
		}
	}

	public void ClickJump()
	{
		this.isClickJump = true;
	}

	/// <summary>
	/// countJump returns to 0 on landing. The first jump is always allowed while alive. A second
	/// one needs isJump set and timerJump at or below timerWait: at 0.3 s it plays jump2, at 0.6 s
	/// nothing happens, and at countJump 2 every call does nothing.
	/// </summary>
	public void Jump()
	{
		this.isClickJump = false;
		if (this.IsDead())
		{
			return;
		}
		this.isJumpWait = false;
		if (this.isJump && !this.isDead && this.timerJump <= this.timerWait)
		{
			this.isJumpWait = true;
		}
		if (this.countJump < 2)
		{
			if (this.countJump == 0)
			{
				this.soundCtl.PlaySe("jump1");
				this.isJump = true;
				this.timerJump = 0f;
				this.moveDirection.y = this.speedJump;
				this.charBody.transform.rotation = Quaternion.Euler(new Vector3(330f, 0f, 0f));
				this.animator.SetBool("jump", true);
				this.countJump++;
				return;
			}
			if (this.isJumpWait)
			{
				this.soundCtl.PlaySe("jump2");
				this.isJump = true;
				this.timerJump = 0f;
				this.moveDirection.y = this.speedJump;
				this.charBody.transform.rotation = Quaternion.Euler(new Vector3(330f, 0f, 0f));
				this.animator.SetBool("jump", true);
				this.countJump++;
			}
		}
	}

	/// <summary>
	/// An unconditional fixed jump of 10. It ignores death and countJump and does not increment
	/// countJump.
	/// </summary>
	public void JumpFree()
	{
		this.soundCtl.PlaySe("jump3");
		this.isJump = true;
		this.timerJump = 0f;
		this.moveDirection.y = 10f;
		this.charBody.transform.rotation = Quaternion.Euler(new Vector3(330f, 0f, 0f));
		this.animator.SetBool("jump", true);
	}

	/// <summary>
	/// Keeps only the newest hitTip reference in hitList. The effect spawns at this object's x and
	/// the given transform's y and z.
	/// </summary>
	private void hitAnimation(Transform character)
	{
		if (this.hitList.Count > 0)
		{
			this.hitList.RemoveAt(0);
		}
		this.hitList.Add((GameObject)Instantiate(this.hitTip, new Vector3(base.transform.position.x, character.position.y, character.position.z), Quaternion.identity));
	}

	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (this.IsDead())
		{
			return;
		}
		// The guard keeps StageGenerator from being told twice about the same death.
		if (hit.gameObject.tag == "Wall")
		{
			this.soundCtl.PlaySe("dead1");
			this.animator.Play("death");
			if (!this.isDead)
			{
				this.sgGene.isEnemyDead();
			}
			this.isDead = true;
			this.animator.SetBool("dead", true);
			this.Death();
			this.broadcast.getBroadcastEnemyDead();
			this.hitAnimation(base.transform);
		}
		if (hit.gameObject.tag == "Stage")
		{
			// Shifts the two-entry height window: append the newest stage height, then drop the
			// oldest.
			this.flatYList.Add(hit.gameObject.transform.position.y);
			this.flatYList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Same death sequence as a wall hit, triggered from outside. Sound and broadcast repeat on
	/// each call; only the StageGenerator notice is guarded.
	/// </summary>
	public void PlayerBicCon()
	{
		this.soundCtl.PlaySe("dead1");
		this.animator.Play("death");
		if (!this.isDead)
		{
			this.sgGene.isEnemyDead();
		}
		this.isDead = true;
		this.animator.SetBool("dead", true);
		this.Death();
		this.broadcast.getBroadcastEnemyDead();
		this.hitAnimation(base.transform);
	}

	public void PlayerCon()
	{
		this.playerCtl.ColliderDead();
	}

	/// <summary>
	/// Returns a non-negative int, so % 18 == 1 gives roughly a 1 in 18 chance.
	/// </summary>
	private int getRand()
	{
		return UnityEngine.Random.Range(0, int.MaxValue);
	}

	private void OnTriggerEnter(Collider col)
	{
		switch (col.gameObject.tag)
		{
		// A "Hole" forces a jump attempt on the next Update. "Water" only has the 1 in 18 chance.
		case "Hole":
			this.ClickJump();
			break;
		case "Water":
			if (this.getRand() % 18 == 1)
			{
				this.ClickJump();
			}
			break;
		case "Spring":
			this.isSpring = true;
			// Sets an upward speed of 28 at once, while isSpring raises the forward cap for the
			// next Update.
			this.moveDirection.y = 28f;
			this.soundCtl.PlaySe("spring");
			this.animator.SetBool("jump", true);
			break;
		// Dies without the hit effect that wall deaths spawn.
		case "StageEnd":
			this.soundCtl.PlaySe("dead1");
			if (!this.isDead)
			{
				this.sgGene.isEnemyDead();
			}
			this.animator.Play("death");
			this.isDead = true;
			this.animator.SetBool("dead", true);
			this.Death();
			this.broadcast.getBroadcastEnemyDead();
			break;
		}
	}

	/// <summary>
	/// Re-arms isWater on every physics step inside water. Each step also has a 1 in 18 chance of
	/// cancelling the slowdown and jumping instead.
	/// </summary>
	private void OnTriggerStay(Collider col)
	{
		if (col.gameObject.tag == "Water")
		{
			this.isWater = true;
			if (this.getRand() % 18 == 1)
			{
				this.isWater = false;
				this.ClickJump();
			}
		}
		if (col.gameObject.tag == "Fan")
		{
			this.isFan = true;
			this.moveDirection.y = 8.6f;
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.gameObject.tag == "Fan")
		{
			this.isFan = false;
		}
	}

	private CharacterController controller;

	public GameObject playerOb;

	public PlayerController playerCtl;

	private Vector3 moveDirection = Vector3.zero;

	public GameObject stage;

	public GameObject broad;

	public GameObject cameraOb;

	private Animator animator;

	public float gravity;

	public float speedZ;

	public float speedJump;

	public float accelerationZ;

	public int countJump;

	public bool isJump;

	public float lastMoveY;

	/// <summary>
	/// Two-entry window of stage heights, oldest first.
	/// </summary>
	public List<float> flatYList = new List<float>();

	public float lastFlatY;

	public bool isDead;

	public int deadCnt;

	public bool isJumpWait;

	public float timerJump;

	public float timerWait;

	private bool isClickJump;

	public GameObject hitTip;

	private bool isSpring;

	private bool isWater;

	private bool isFan;

	private List<GameObject> hitList = new List<GameObject>();

	public GameObject gameCtlOb;

	public GameConroller gameCtl;

	public GameObject charBody;

	private float timeDelta;

	/// <summary>
	/// Summed timeDelta since the last grounded frame.
	/// </summary>
	private float groundTime;

	public StageGenerator sgGene;

	public BroadCastController broadcast;

	public CameraController cameraCtl;

	public GameObject soundOb;

	public SoundController soundCtl;
}
