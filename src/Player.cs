/*
 * Runs the player as a state machine with Idle, Walk, Airborne and Land handlers chosen by
 * currentState; Update sends SuperUpdate every frame. Each handler writes moveDirection and may
 * switch state. LateGlobalSuperUpdate then moves the CharacterController by moveDirection times
 * moveSpeed and deltaTime. Grounded states pin the vertical part at -1, while Airborne handles
 * jumping, gravity and air steering itself. Animator parameters are set only while the Model child
 * is active.
 */
using UnityEngine;






public class Player : SuperStateMachine
{
	#region Enums

	enum PlayerStates
	{
		Idle,
		Walk,
		Airborne,
		Land
	}
	
	#endregion



	public Transform playerDir;
	public AudioClip[] sfx;
	public AudioClip[] sfxFootstep;

	Animator animator;
	GameObject model;
	CharacterController charCtrl;
	InputController input;
	AudioSource audioSource;

	float airSpeed;
	Vector3 moveDirection;
	bool firstGrounded;
	float landTime;
	float animDamp;
	float idleTime;

	/// <summary>
	/// Scales every move: a walk input of length 1 moves 28 units per second, and the -4 fall cap
	/// becomes 112 units per second.
	/// </summary>
	float moveSpeed = 28f;
	float slowSpeed = 0.16f;
	float jumpSpeed = 1.8f;
	float jumpShort = 0.5f;
	float gravity = 4f;
	float maxFallSpeed = -4f;
	float airSpeedMulti = 1.2f;
	bool clamped = true;
	float animDampMove = 0.03f;
	float idleWait = 10f;



	public Vector3 MoveDirection
	{
		get { return moveDirection; }
	}



	/// <summary>
	/// Horizontal move strength, which FootstepSound clamps to 0.3..1 to set footstep volume;
	/// Airborne sets it to 1.
	/// </summary>
	public float FootPressure
	{
		get;
		private set;
	}



	void Awake ()
	{
		animator = transform.Find("Model").GetComponent<Animator>();
		model = transform.Find("Model").gameObject;
		charCtrl = GetComponent<CharacterController>();
		input = GetComponent<InputController>();
		audioSource = GetComponent<AudioSource>();

		currentState = PlayerStates.Idle;
	}



	void Update ()
	{
		gameObject.SendMessage("SuperUpdate", SendMessageOptions.DontRequireReceiver);

		//failsafe
		if(transform.position.y < -200f)//When out of world bounds.
		{
			transform.position = Vector3.zero;
		}
	}



	/// <summary>
	/// The first call ever returns true without asking the controller, because isGrounded only
	/// reflects the result of a Move. firstGrounded is never cleared, so every later call reports
	/// charCtrl.isGrounded.
	/// </summary>
	bool MaintainingGround ()
	{
		if(!firstGrounded)
		{
			firstGrounded = true;
			return firstGrounded;
		}
		else
		{
			return charCtrl.isGrounded;
		}
	}



	protected override void EarlyGlobalSuperUpdate ()
	{
	}



	protected override void LateGlobalSuperUpdate ()
	{
		// Grounded states hold y at -1, so each Move pushes the controller down and keeps
		// isGrounded true. Airborne clears clamped so that it keeps its own vertical speed.
		if(clamped && moveDirection.y != -1f)
		{
			moveDirection.y = -1f;
		}

		charCtrl.Move(moveDirection * moveSpeed * Time.deltaTime);
	}



	#region Custom States: If you add a new state to your FSM, Remember to declare states here!

	//================================
	void Idle_EnterState ()
	{
		clamped = true;
		// The sleepy idle starts idleWait (10) seconds after entering Idle.
		idleTime = Time.time + idleWait;
	}
	
	void Idle_SuperUpdate ()
	{
		//-------------
		//If no ground below
		if(!MaintainingGround())
		{
			currentState = PlayerStates.Airborne;
			return;
		}

		//-------------
		//If Idle, but receive a move input
		//Enter walk state when walking
		if(input.Axis1() != Vector3.zero)
		{
			currentState = PlayerStates.Walk;
			return;
		}

		//-------------
		//If Idle, but receive a Jump input
		//Enter airborne state when jumping
		if(input.Jump(1))
		{
			currentState = PlayerStates.Airborne;
			return;
		}

		//-------------
		//If Idle
		moveDirection = Vector3.zero;
		
		if(model.activeSelf)
		{
			animator.SetFloat("moveSpeed", moveDirection.magnitude, animDamp, Time.deltaTime);
		}

		//Wait x seconds, then show sleepy idle.
		if((idleTime < Time.time) && model.activeSelf)
		{
			animator.SetInteger("idle", 1);
		}
	}
	
	void Idle_ExitState ()
	{
		if(model.activeSelf)
		{
			animator.SetInteger("idle", 0);
		}
	}
	//================================



	//================================
	void Walk_EnterState ()
	{
		clamped = true;
		animDamp = animDampMove;
	}
	
	void Walk_SuperUpdate ()
	{
		//-------------
		//If no ground below
		if(!MaintainingGround())
		{
			currentState = PlayerStates.Airborne;
			return;
		}
		
		//-------------
		//If Walk, but receive a Jump input
		//Enter airborne state when jumping
		if(input.Jump(1))
		{
			currentState = PlayerStates.Airborne;
			return;
		}

		//-------------
		//Walk
		if(input.Axis1() != Vector3.zero)
		{
			moveDirection = Vector3.zero;
			moveDirection = playerDir.TransformDirection(input.Axis1());//Rotate direction to the camera. Vector3 = input.x/z
			
			if(input.Etc(0))
			{
				// Holding Etc keeps the direction but drops the speed to 0.16, about 4.5 units per
				// second.
				moveDirection = moveDirection.normalized * slowSpeed;
			}
			
			if(model.activeSelf)
			{
				animator.SetFloat("moveSpeed", moveDirection.magnitude, animDamp, Time.deltaTime);
			}
			
			FootPressure = moveDirection.magnitude;
			
			
			Vector3 temp = transform.eulerAngles;
			// Yaw comes from atan2(x, z): input along +z faces 0 degrees, and input along +x faces
			// 90 degrees.
			temp.y = Mathf.Atan2 (moveDirection.x, moveDirection.z) * Mathf.Rad2Deg;
			transform.eulerAngles = temp;
		}
		else//Return to Idle if no input
		{
			currentState = PlayerStates.Idle;
			return;
		}
	}
	//================================



	//================================
	void Airborne_EnterState ()
	{
		clamped = false;
		// The air steering rate is the horizontal speed squared times 1.2. A full walk gives 1.2
		// per second, while leaving Idle gives 0, so there is no steering in the air.
		airSpeed = (new Vector3(moveDirection.x, 0f, moveDirection.z)).sqrMagnitude * airSpeedMulti;
		moveDirection.x *= airSpeedMulti;
		// Walking off a ledge starts with a small 0.5 rise. A Jump press on this same frame raises
		// it to 1.8 and plays sfx[0].
		moveDirection.y = jumpShort;
		moveDirection.z *= airSpeedMulti;
		
		if(input.Jump(1))
		{
			moveDirection.y = jumpSpeed;
			audioSource.clip = sfx[0];
			audioSource.Play();
		}
		
		if(model.activeSelf)
		{
			animator.SetFloat("moveSpeed", (new Vector3(moveDirection.x, 0f, moveDirection.z)).magnitude);
		}

		if(model.activeSelf)
		{
			animator.SetBool("isGrounded", false);
		}
		
		FootPressure = 1f;
	}
	
	void Airborne_SuperUpdate ()
	{
		//-------------
		//exit on char ctrl touching the ground
		if(MaintainingGround())
		{
			currentState = PlayerStates.Land;
			return;
		}

		//-------------
		//player releases the jump input
		if(!input.Jump(0) && (moveDirection.y > jumpShort))
		{
			// Releasing Jump while rising faster than 0.5 cuts the rise to 0.5, which gives short
			// hops.
			moveDirection.y = jumpShort;
		}

		//-------------
		//Alter moveDirection
		if(input.Axis1() != Vector3.zero)
		{
			Vector3 tempMove = new Vector3(playerDir.TransformDirection(input.Axis1()).x * airSpeedMulti, moveDirection.y, playerDir.TransformDirection(input.Axis1()).z * airSpeedMulti);
			// Steers toward 1.2 times the camera-relative input, changing by at most airSpeed per
			// second and keeping the current vertical speed.
			moveDirection = Vector3.MoveTowards(moveDirection, tempMove, airSpeed * Time.deltaTime);
		}

		//-------------
		//Hit some ceiling. Stop jumping.
		if((charCtrl.collisionFlags & CollisionFlags.Above) != 0 && moveDirection.y > 0.0f)
		{
			moveDirection.y = 0;
		}

		//fall downwards
		moveDirection.y -= gravity * Time.deltaTime;

		//Terminal velocity
		if(moveDirection.y < maxFallSpeed)
		{
			// Vertical speed stays within -4..1.8. Gravity removes 4 per second, so a held 1.8
			// jump peaks after about 0.45 s.
			moveDirection.y = maxFallSpeed;
		}

		if(model.activeSelf)
		{
			animator.SetFloat("vertSpeed", moveDirection.y);
		}
	}
	
	void Airborne_ExitState ()
	{
		if(model.activeSelf)
		{
			animator.SetBool("isGrounded", true);
		}
	}
	//================================



	//================================
	void Land_EnterState ()
	{
		clamped = true;
		animDamp = 0f;

		//seconds it takes to play the landing animation in a sqrMagnitude expression
		landTime = Time.time + (Mathf.Abs(moveDirection.y) * Mathf.Abs(moveDirection.y) / 30);

		// The freeze time is the landing speed squared over 30. A capped fall at -4 gives 16/30 ≈
		// 0.53 s, while -1.5 gives 0.075 s, which is below 0.095, so there is no freeze.
		if((landTime - Time.time) <= 0.095f)
		{
			landTime = 0f;
		}

		moveDirection.y = 0f;
	}
	
	void Land_SuperUpdate ()
	{
		//-------------
		//Land off a cliff
		if(!MaintainingGround())
		{
			currentState = PlayerStates.Airborne;
			return;
		}

		//-------------
		//short hop landing
		if(Time.time < landTime)
		{
			moveDirection = Vector3.zero;
			return;
		}
		else//Call land {} trigger to play animation
		{
			if(model.activeSelf)
			{
				animator.SetTrigger("landed");
			}
		}
		
		// Once the freeze ends, landed fires and the state returns to Idle in that same update.
		if(MaintainingGround())
		{
			currentState = PlayerStates.Idle;//Back to Idle
			return;
		}
	}
	
	void Land_ExitState ()
	{
		if(model.activeSelf)
		{
			animator.SetBool("isGrounded", true);
		}
	}
	//================================
	
	#endregion
}
