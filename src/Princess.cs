/*
 * Drives a player character each frame: reads an InControl action set, picks among run, jump,
 * attack, dash, roll, block, projectile and wall-slide states held in boolean flags, and moves a
 * CharacterController2D by a velocity built from damping and gravity. Update sets the flags and
 * plays animator states. Public callbacks such as OnAttackFinished, OnDashFinished,
 * OnRollFinished, OnShieldPunchFinished and OnEnergizeEnd clear them again, and LateUpdate clears
 * the attack and roll flags once those animator states stop being current. Hits arrive through the
 * Hittable's hit event, which lowers Health and reloads the scene at zero. Start must run before
 * Update, since it caches components and scales the tuning values.
 */
using UnityEngine;

public class Princess : MonoBehaviour
{
	public Animator animator;
	public Sword sword;

	public SpriteRenderer playerIcon;

	public GameObject deathEffect;

	private CharacterController2D mCharacterController;
	private Hittable mHittable;
	private Health mHealth;

	/// <summary>
	/// Per-state flags that the Can* predicates combine, so a flag left true blocks every action
	/// whose predicate checks it.
	/// </summary>
	private bool mIsAttacking;
	private bool mIsWallSliding;
	private bool mIsDashing;
	private bool mIsRolling;
	private bool mIsRollingForward;
	private bool mIsThrowingProjectile;
	private bool mIsDying;
	private bool mIsEnergizing;
	private bool mDidDoubleJump;
	private bool mDidAirDash;
	private bool mDidAirUppercut;
	private bool mAttackContinued;
	private bool mSpecialAttack;
	private bool mIsBlocking;
	private PrincessActionSet mActionSet;
	private Vector3 mStartPosition;

	/// <summary>
	/// Set by OnAttackAnimationStarted for a grounded type-4 attack; the next Update turns it into
	/// jump velocity and clears it.
	/// </summary>
	private bool mJumpQueued;

	/// <summary>
	/// Seconds during which Update skips input and movement; zero or negative means inactive.
	/// Respawn sets it to 0.5.
	/// </summary>
	private float mDeathHoldTimer = -1;
	/// <summary>
	/// Decreases every frame without a floor; a wall slide can start only once it is at or below 0,
	/// and OnHit sets it to 1.
	/// </summary>
	private float mWallSlideCooldown = -1;
	/// <summary>
	/// Countdown that clears mIsThrowingProjectile after 0.3 s even if OnShieldPunchFinished is not
	/// called.
	/// </summary>
	private float mThrowGuard = 0;

	/// <summary>
	/// Inspector units; Start multiplies each by 100, so the default jumpHeight 3 and gravity -2
	/// become 300 and -200, and jump speed is sqrt(2 * 300 * 200), about 346.
	/// </summary>
	public float runSpeed = 1;
	public float groundDamping = 20;
	public float inAirDamping = 5;
	public float jumpHeight = 3;
	public float gravity = -2;

	/// <summary>
	/// Unlock switches read by the Can* predicates and by the jump and dash checks.
	/// </summary>
	public bool canDoubleJump = false;
	public bool canWallSlide = false;
	public bool canBlock = false;
	public bool canDash = false;
	public bool canRoll = false;
	public bool canShootFire = false;
	public bool canAttack = false;
	public bool canGroundPound = false;

	/// <summary>
	/// Time spent falling; the Fall animation starts after 0.1 s and landing resets it.
	/// </summary>
	private float mFallTimer;
	private float mWalkSoundTimer;

	public PrincessActionSet actionSet
	{
		get
		{
			return mActionSet;
		}
	}

	/// <summary>
	/// Puts every child renderer on layer "Default", order 100, caches components and subscribes
	/// OnHit. It creates the action set only if CreateActionSetWithDevice has not, then always
	/// rebinds it to TitleScreen.selectedDevice.
	/// </summary>
	void Start()
	{
		// Find all renderers and make them appear above everything
		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();

		for(int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sortingLayerName = "Default";
			renderers[i].sortingOrder = 100;
		}

		mCharacterController = GetComponent<CharacterController2D>();
		mHittable = GetComponent<Hittable>();
		this.mHealth = GetComponent<Health>();
		mStartPosition = this.transform.position;
		
		mHittable.hit += OnHit;

		// Runs once per Start; everything Update reads is the scaled value.
		runSpeed *= 100;
		groundDamping *= 100;
		inAirDamping *= 100;
		jumpHeight *= 100;
		gravity *= 100;

		if(this.mActionSet == null)
		{
			this.mActionSet = new PrincessActionSet();
		}

		mActionSet.SetupDefaultBindings(TitleScreen.selectedDevice);
	}

	void OnControllerTriggerEnter(Collider2D obj)
	{
		Debug.Log("!!!");
	}

	/// <summary>
	/// Can run before Start, but Start then rebinds the same set to TitleScreen.selectedDevice.
	/// </summary>
	public void CreateActionSetWithDevice(InControl.InputDevice device)
	{
		if(mActionSet == null)
		{
			this.mActionSet = new PrincessActionSet();
		}

		mActionSet.SetupDefaultBindings(device);
	}

	/// <summary>
	/// Mirrors the subscription made in Start.
	/// </summary>
	void OnDestroy()
	{
		mHittable.hit -= OnHit;
	}

	/// <summary>
	/// A hit always ends a wall slide and starts the 1 s cooldown. Damage is one point per hit,
	/// whatever attackId or specialTag are, and applies only when not blocking and not already
	/// dying; Die follows at 0 or below.
	/// </summary>
	void OnHit(int attackId, Transform hitter, Vector3 hitDirection, string specialTag)
	{
		if(mIsWallSliding)
		{
			mIsWallSliding = false;
			mWallSlideCooldown = 1;
		}

		if(!mIsBlocking && !mIsDying)
		{
			if(mCharacterController.isGrounded)
			{
				animator.Play("Hit", 0, 0);
			}
			else
			{
				animator.Play("HitAir", 0, 0);
			}
			mHealth.health--;
			if(mHealth.health <= 0)
			{
				Die();
			}
		}
	}

	/// <summary>
	/// States no other action may interrupt, including the Hittable's own hit flag.
	/// </summary>
	bool UninterruptibleState()
	{
		return this.mIsDying || this.mIsEnergizing || this.mIsRolling || this.mHittable.isHit;
	}

	bool CanPlayRunAnimation()
	{
		return !UninterruptibleState() && !mIsDashing && !mIsAttacking && !mIsBlocking && !mIsThrowingProjectile && mCharacterController.isGrounded;
	}

	bool CanChangeDirection()
	{
		return !UninterruptibleState() && !mIsDashing && !mIsAttacking && !mIsBlocking && !mIsThrowingProjectile;
	}

	bool CanAttack()
	{
		return !UninterruptibleState() && !mIsBlocking && !mIsThrowingProjectile && canAttack;
	}

	bool CanIdle()
	{
		return !UninterruptibleState() && !mIsAttacking && !mIsDashing && !mIsBlocking && !mIsThrowingProjectile && mCharacterController.isGrounded;
	}

	bool CanRoll()
	{
		return !UninterruptibleState() && !mIsDashing && mCharacterController.isGrounded && canRoll;
	}

	bool CanBlock()
	{
		return !UninterruptibleState() && !mIsAttacking && !mIsDashing && !mIsThrowingProjectile && mCharacterController.isGrounded && canBlock;
	}

	bool CanThrowProjectile()
	{
		return !UninterruptibleState() && !mIsThrowingProjectile && !mIsAttacking && !mIsDashing && canShootFire;
	}

	/// <summary>
	/// mIsEnergizing makes the state uninterruptible and disables hits until OnEnergizeEnd clears
	/// it.
	/// </summary>
	public void Energize()
	{
		animator.Play("Energize");
		this.mIsEnergizing = true;
	}

	void RaiseSword()
	{
		animator.Play("SwordRaise");
		this.mIsEnergizing = true;
	}

	/// <summary>
	/// Pressing Command on the active device rebinds the action set to that device, so another
	/// controller can take over.
	/// </summary>
	void CheckController()
	{
		if(InControl.InputManager.ActiveDevice.Command.WasPressed)
		{
			this.mActionSet.SetupDefaultBindings(InControl.InputManager.ActiveDevice);
		}
	}

	/// <summary>
	/// Attacking forbids jumping. Otherwise a jump is allowed when grounded, when wall sliding, or
	/// once in the air if double jump is unlocked; landing or wall sliding restores the air jump.
	/// </summary>
	bool CanJump()
	{
		if(mIsAttacking)
			return false;

		if(mCharacterController.isGrounded)
		{
			return true;
		}

		if(mIsWallSliding)
		{
			return true;
		}

		if(canDoubleJump && !mDidDoubleJump)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Accumulates frame time and plays "player_walk" once the total passes 0.2 s.
	/// </summary>
	void PlayWalkSound()
	{
		this.mWalkSoundTimer += Time.deltaTime;
		
		if(this.mWalkSoundTimer > 0.2f)
		{
			this.mWalkSoundTimer = 0.2f;
			SoundManager.instance.PlaySFX("player_walk");
		}
	}

	void Update()
	{
		mWallSlideCooldown -= Time.deltaTime;

		// Projectile throw guard countdown.
		if(mIsThrowingProjectile)
		{
			mThrowGuard -= Time.deltaTime;

			if(mThrowGuard < 0)
			{
				mIsThrowingProjectile = false;
			}
		}

		CheckController();

		// If E is pressed, trigger Energize
		if(Input.GetKeyDown(KeyCode.E))
		{
			Energize();
		}

		if(Input.GetKeyDown(KeyCode.R))
		{
			RaiseSword();
		}

		// If we're respawning, hold off on input
		if(mDeathHoldTimer > 0)
		{
			// Returning here skips gravity and movement too, so the body stays put during the
			// hold.
			mDeathHoldTimer -= Time.deltaTime;
			return;
		}


		// Rolling, dying and energizing make hitting impossible
		mHittable.canHit = (!mIsRolling && !mIsDying && !mIsEnergizing);

		var velocity = this.mCharacterController.velocity;

		// We want to preserve the vertical velocity, and we 
		// want to lerp the horizontal velocity towards 0
		float desiredXVelocity = 0;

		Vector3 newScale = this.transform.localScale;

		// Zeroing vertical speed on the ground keeps gravity from building up while standing. The
		// air-action flags are refilled here and during wall slides.
		if(mCharacterController.isGrounded)
		{
			velocity.y = 0;

			mDidDoubleJump = false;
			mDidAirDash = false;
			mDidAirUppercut = false;
		}

		if(mIsWallSliding)
		{
			mDidDoubleJump = false;
			mDidAirDash = false;
			mDidAirUppercut = false;
		}
		
		// Stick values between -0.9 and 0.9 count as no input, so a partial tilt lets the
		// character slow to a stop.
		bool left = mActionSet.Move.Value < -0.9f;
		bool right = mActionSet.Move.Value > 0.9f;

		// Facing is stored as the sign of localScale.x; newScale is written back after the
		// wall-slide check.
		if(left)
		{
			if(CanChangeDirection())
			{
				desiredXVelocity = -1;
				newScale.x = -1;
			}
			
			if(CanPlayRunAnimation())
			{
				animator.Play("Run");
			}
		}
		else if(right)
		{
			if(CanChangeDirection())
			{
				desiredXVelocity = 1;
				newScale.x = 1;
			}
			
			if(CanPlayRunAnimation())
			{
				animator.Play("Run");
			}
		}
		else
		{
			desiredXVelocity = 0;
			
			if(CanIdle())
			{
				animator.Play("Idle");
			}
		}

		// Applied before the jump check, with the same speed formula as a pressed jump.
		if(mJumpQueued)
		{
			velocity.y = Mathf.Sqrt(2f * jumpHeight * -gravity);
			mJumpQueued = false;
		}

		// A jump that is neither grounded nor off a wall uses up the double jump.
		if(mActionSet.Jump.WasPressed && CanJump())
		{
			velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
			animator.Play("Jump", 0, 0);

			if(!mCharacterController.isGrounded && !mIsWallSliding)
			{
				mDidDoubleJump = true;
			}

			mIsWallSliding = false;
			mIsDashing = false;
			
		}

		// In the air with down held, AttackCombo5 (downstrike) plays. When not attacking, no
		// vertical input plays AttackCombo1, and up or down past 0.7 plays AttackCombo4, which
		// gives one jump-speed boost per airtime. Pressing again mid-attack sets mAttackContinued,
		// plus mSpecialAttack if vertical is held, and LateUpdate passes both to the animator.
		// Example: grounded, idle, Vertical -0.8 gives specialInput true and AttackCombo4.
		if(mActionSet.Attack.WasPressed && CanAttack())
		{
			mAttackContinued = false;
			mSpecialAttack = false;

			mIsDashing = false;

			bool specialInput = mActionSet.Vertical.Value < -0.7f || mActionSet.Vertical.Value > 0.7f;

			if(!mCharacterController.isGrounded && mActionSet.Vertical.Value < -0.7f)
			{
				animator.Play("AttackCombo5");
			}
			else if (!mIsAttacking && !specialInput)
			{
				animator.Play("AttackCombo1");
			}
			else if (!mIsAttacking && specialInput)
			{
				animator.Play("AttackCombo4");

				if(!mCharacterController.isGrounded && !mDidAirUppercut)
				{
					velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
					mDidAirUppercut = true;
				}
			}
			else
			{
				mAttackContinued = true;

				if(specialInput)
				{
					mSpecialAttack = true;
				}
			}

			mIsAttacking = true;
		}

		// Allowed once per airtime and unlimited on the ground; a dash cancels the attack flag.
		if(mActionSet.Dash.WasPressed && !mIsDashing)
		{
			if(mCharacterController.isGrounded || !mDidAirDash)
			{
				if(canDash)
				{
					mIsDashing = true;
					mIsAttacking = false;
					animator.Play("Dash");

					if(!mCharacterController.isGrounded)
					{
						mDidAirDash = true;
					}
				}
			}
		}

		if(mActionSet.Projectile.WasPressed && CanThrowProjectile())
		{
			animator.Play("ShieldPunch");

			mIsThrowingProjectile = true;
			mThrowGuard = 0.3f;
		}

		// Block must be held every frame; releasing it or failing CanBlock clears the flag.
		if(mActionSet.Block.IsPressed && CanBlock())
		{
			animator.Play("Block");

			mIsBlocking = true;
		}
		else
		{
			mIsBlocking = false;
		}

		// Rolls start while blocking, or while attacking with block held. newScale.x has already
		// turned toward the pressed direction unless turning was blocked. rollLeft or rollRight is
		// therefore true only when the press is against the facing, giving RollBackward; a press
		// in the facing direction gives RollForward.
		if(mIsBlocking || (mIsAttacking && mActionSet.Block.IsPressed))
		{
			if(CanRoll())
			{
				bool rollLeft = left && !Mathf.Approximately(newScale.x, -1);
				bool rollRight = right && !Mathf.Approximately(newScale.x, 1.0f);

				if(rollLeft)
				{
					if(!Mathf.Approximately(newScale.x, -1))
					{
						mIsRolling = true;
						mIsAttacking = false;
						mIsBlocking = false;
						animator.Play("RollBackward");
						mIsRollingForward = false;
					}
				}
				else
				if(rollRight)
				{
					if(!Mathf.Approximately(newScale.x, 1.0f))
					{
						mIsRolling = true;
						mIsAttacking = false;
						mIsBlocking = false;
						animator.Play("RollBackward");
						mIsRollingForward = false;
					}
				}
				else
				if(left || right)
				{
					mIsRolling = true;
					mIsAttacking = false;
					mIsBlocking = false;
					animator.Play("RollForward");
					mIsRollingForward = true;
				}
			}
		}

		// Dash speed is 1.75 times run speed, in the direction of the transform's current scale
		// rather than newScale.
		var speed = runSpeed;

		if(mIsDashing)
		{
			desiredXVelocity = Mathf.Sign(this.transform.localScale.x);
			speed *= 1.75f;
		}

		// A backward roll moves against the facing: facing right (scale 1) gives desiredXVelocity
		// -1.
		if(mIsRolling)
		{
			desiredXVelocity = Mathf.Sign(this.transform.localScale.x);

			if(!mIsRollingForward)
			{
				desiredXVelocity = -desiredXVelocity;
			}

			speed = runSpeed;
		}

		// apply horizontal velocity
		var smoothedMovementFactor = mCharacterController.isGrounded ? groundDamping : inAirDamping;
		// With defaults (groundDamping 2000, inAirDamping 500) at 60 fps the factor is about 33 or
		// 8.3; Mathf.Lerp clamps it to 1, so speed reaches the target at once.
		velocity.x = Mathf.Lerp(velocity.x, desiredXVelocity * speed, Time.deltaTime * smoothedMovementFactor);

		var tmpGravity = gravity;

		// A wall slide begins only while falling faster than 0.1, pressing toward a wall touching
		// the controller's upper side, with the cooldown over. Otherwise, with no other action
		// active, the Fall animation starts after 0.1 s of falling.
		if(!mCharacterController.isGrounded)
		{
			if(velocity.y < -0.1f)
			{
				if(left && mCharacterController.collisionState.upperLeft && mWallSlideCooldown <= 0)
				{
					if(!mIsWallSliding)
					{
						animator.Play("WallSlideBegin");
						tmpGravity *= 0.15f;
						mIsWallSliding = true;
						mIsDashing = false;
						velocity.y = 0;
					}
				}
				else
				if(right && mCharacterController.collisionState.upperRight && mWallSlideCooldown <= 0)
				{
					if(!mIsWallSliding)
					{
						animator.Play("WallSlideBegin");
						tmpGravity *= 0.15f;
						mIsWallSliding = true;
						mIsDashing = false;
						velocity.y = 0;
					}
				}
				else
				if(!mIsDashing && !mIsAttacking && !mIsRolling && !mIsThrowingProjectile && !mIsEnergizing)
				{
					// Play falling animation
					mIsWallSliding = false;
					mIsRolling = false;

					if(this.mWallSlideCooldown < 0)
					{
						mFallTimer += Time.deltaTime;

						if(mFallTimer > 0.1f && !IsFallAnimationPlaying())
						{
							animator.Play("Fall");
						}
					}
				}
			}
		}
		else
		{
			mIsWallSliding = false;
		}

		// While sliding, the sprite is flipped to face away from the wall.
		if(mIsWallSliding)
		{
			newScale.x = -newScale.x;
		}

		this.transform.localScale = newScale;

		if(mCharacterController.isGrounded == true)
		{
			mFallTimer = 0;
		}

		// Sliding and airborne non-vertical attacks falling faster than 1 fall at 0.15 gravity; a
		// downstrike falls at 3 times gravity.
		if(mIsWallSliding)
		{
			tmpGravity *= 0.15f;
		}
		if(IsAttackAnimationPlaying() && !IsDownstrikePlaying() && !IsUpstrikePlaying() && velocity.y < -1)
		{
			tmpGravity *= 0.15f;
		}

		// Landing during the downstrike ends the attack flag and spawns a quake at the animator's
		// position.
		if(IsDownstrikePlaying() && mCharacterController.isGrounded == true)
		{
			mIsAttacking = false;

			FXGenerator.generator.GenerateQuake(this.gameObject, animator.transform.position);
		}

		if(IsDownstrikePlaying())
		{
			tmpGravity *= 3f;
		}

		velocity.y += tmpGravity * Time.deltaTime;

		// Dashes stay level by discarding the gravity just added.
		if(mIsDashing)
		{
			velocity.y = 0;
		}

		// Knockback follows hitDirection.x at 0.75; an unblocked "vertical" hit also launches
		// upward at 200 and doubles horizontal knockback.
		if(mHittable.isHit)
		{
			velocity.x = mHittable.hitDirection.x * 0.75f;

			if(mHittable.hitTag == "vertical" && !mIsBlocking)
			{
				velocity.y = 200;
				velocity.x *= 2f;
			}
		}


		// Now apply the velocity to the player
		mCharacterController.move(velocity * Time.deltaTime);

	}

	/// <summary>
	/// final ends the attack outright; otherwise a queued continuation keeps the flag for the next
	/// combo step.
	/// </summary>
	public void OnAttackFinished(bool final)
	{
		if(!mAttackContinued || final)
		{
			mIsAttacking = false;
		}
	}

	public void OnDashFinished()
	{
		mIsDashing = false;
	}

	public void OnRollFinished()
	{
		mIsRolling = false;
	}

	/// <summary>
	/// Each swing increments sword.attackId, and type 4 sets attackType 1. A grounded type 4 queues
	/// a jump for the next Update.
	/// </summary>
	public void OnAttackAnimationStarted(int type)
	{
		this.mAttackContinued = false;
		//Start attack boxes
		sword.attackId += 1;
		sword.attackType = (type == 4 ? 1 : 0);

		if(type == 4 && mCharacterController.isGrounded)
		{
			mJumpQueued = true;
		}
	}

	/// <summary>
	/// Besides feeding the combo flags to the animator, clears attack and roll flags whose states
	/// are no longer current. The icon keeps its x magnitude but takes the character's facing sign.
	/// </summary>
	void LateUpdate()
	{
		animator.SetBool("AttackContinued", mAttackContinued);
		animator.SetBool("SpecialAttack", mSpecialAttack);

		if(!IsAttackAnimationPlaying())
		{
			this.mIsAttacking = false;
		}

		if(!IsRollAnimationPlaying())
		{
			this.mIsRolling = false;
		}

		Vector3 scale = this.playerIcon.transform.localScale;

		scale.x = Mathf.Abs(scale.x) * (Mathf.Sign(transform.localScale.x));

		playerIcon.transform.localScale = scale;
    }

	/// <summary>
	/// These checks read only animator layer 0.
	/// </summary>
	bool IsAttackAnimationPlaying()
	{
		var state = animator.GetCurrentAnimatorStateInfo(0);
		return (state.IsName("AttackCombo1")
		        || state.IsName("AttackCombo2")
		        || state.IsName("AttackCombo3")
		        || state.IsName("AttackCombo4")
		        || state.IsName("AttackCombo5"));
	}

	bool IsDownstrikePlaying()
	{
		var state = animator.GetCurrentAnimatorStateInfo(0);
		return state.IsName("AttackCombo5");
	}

	bool IsUpstrikePlaying()
	{
		var state = animator.GetCurrentAnimatorStateInfo(0);
		return state.IsName("AttackCombo4");
	}

	bool IsRollAnimationPlaying()
	{
		var state = animator.GetCurrentAnimatorStateInfo(0);
		return state.IsName("RollForward") || state.IsName("RollBackward");
	}

	bool IsProjectileThrowingAnimationPlaying()
	{
		var state = animator.GetCurrentAnimatorStateInfo(0);
		return state.IsName("ShieldPunch");
	}

	bool IsFallAnimationPlaying()
	{
		var state = animator.GetCurrentAnimatorStateInfo(0);
		return state.IsName("Fall") || state.IsName("FallLoop");
	}

	/// <summary>
	/// The guard stops repeated hits from replaying the death. Reloading the active scene by name
	/// restarts everything in it, this object included.
	/// </summary>
	public void Die()
	{
		if(mIsDying)
			return;

		mIsDying = true;
		
		animator.Play("Death");

		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// Restores full health, returns to the start position and holds input 0.5 s, with a lightning
	/// strike and death effect at the old spot.
	/// </summary>
	void Respawn()
	{
		mIsDying = false;

		FXGenerator.generator.GenerateLightning(this.transform.position, this.transform.position + new Vector3(0, 1000, 0));

		GameObject death = GameObject.Instantiate(this.deathEffect);

		death.transform.position = this.transform.position;

		// Wait 0.5s before accepting input
		this.mDeathHoldTimer = 0.5f;
		this.mHealth.health = this.mHealth.maxHealth;

		transform.position = mStartPosition;
	}

	/// <summary>
	/// The fireball spawns 40 units ahead and 32 up, aimed along localScale.x.
	/// </summary>
	public void OnShieldPunchExtended()
	{
		Vector3 forward = new Vector3(this.transform.localScale.x, 0f, 0f);

		FXGenerator.generator.GenerateFireball(this.gameObject, this.transform.position + forward * 40f + Vector3.up * 32f, forward);
	}

	public void OnShieldPunchFinished()
	{
		mIsThrowingProjectile = false;
	}

	public void OnEnergizeBegin()
	{
		FXGenerator.generator.GenerateEnergization(this.transform.position, "Princess1Energize");
	}

	/// <summary>
	/// Finds the effect by name, moves it up 1000 units with iTween, then has iTween call
	/// OnEnergizeVFXFinished on this object to destroy it.
	/// </summary>
	public void OnEnergizeEnd()
	{
		mIsEnergizing = false;

		GameObject e =	GameObject.Find("Princess1Energize");

		if(e != null)
		{
			iTween.MoveBy(e, iTween.Hash("y", 1000f, "oncomplete", "OnEnergizeVFXFinished", "oncompletetarget", this.gameObject));
		}
	}

	public void OnEnergizeVFXFinished()
	{
		GameObject e =	GameObject.Find("Princess1Energize");

		if(e != null)
		{
			GameObject.Destroy(e);
		}
	}

	/// <summary>
	/// Raising the sword reuses the energize start and end handling.
	/// </summary>
	public void OnSwordRaised()
	{
		OnEnergizeBegin();
	}

	public void OnSwordRaiseFinished()
	{
		OnEnergizeEnd();
	}
}
