/*
 * Controls the shooter that turns toward a tapped point and fires from four gun points, then eases
 * back to its starting rotation. Awake stores the single static reference, reads turn and return
 * speeds, the stop angle and the return delay from ShooterGameConstants, and ties game pause and
 * unpause to Sleep and Wake. Update does nothing until Wake or Idle sets the awake flag.
 * FaceTowardsAndShoot sets the aim and target rotation, and Update then runs the turn, fire and
 * return phases in that order. Update also runs an idle timer that can start a voice-over clip.
 */
using UnityEngine;

/// <summary>
/// For generalization purposes, this class is named as Agent since this will be the
/// game object being used to shoot into the vehicle. Only reason why this is not named
/// as "Player" is because this is not a character that the player can control (viewing 
/// perspective of the developer - this will essentially the same if you put the Agent
/// as a vehicle as you could put the vehicle as an Agent)
/// </summary>
public class Agent : MonoBehaviour
{
	#region Constants
	public Transform leftGunTop;
	public Transform LeftGunDown;
    public Transform rightGunTop;
    public Transform rightGunDown;
    public GameObject MuzzileFire;
    public GameObject GunJamParticle;

    /// <summary>
    /// Trigger names are hashed once per instance, so each SetTrigger call passes an int instead of
    /// a string.
    /// </summary>
    private int shootMidHash = Animator.StringToHash("ShootMid");
    private int shootLeftHash = Animator.StringToHash("ShootLeft");
    private int shootRightHash = Animator.StringToHash("ShootRight");
    private int gunJamHash = Animator.StringToHash("GunJammed");
    /// <summary>
    /// A full state path, compared in GunJammed with the current state on layer 0 so the jam
    /// trigger is not fired again while that state is playing.
    /// </summary>
    private int gunJamStateHash = Animator.StringToHash("Base Layer.jam");
    private int setIdleHash = Animator.StringToHash("SetIdle");
    private int stoppedHash = Animator.StringToHash("SetStopped");

    #endregion

    #region Private Variables
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; if more than one Agent awakes, Ref returns the last
    /// one.
    /// </summary>
    private static Agent instance;

    private bool awake = false;

    /// <summary>
    /// Turn phase; Update checks it before rotateBack, so a new shot takes over from a return
    /// already under way.
    /// </summary>
    private bool rotate = false;
    private bool rotateBack = false;
    private bool isSleeping = false;
    private Transform myTransform;
    private float rotateBackSpeed;
    private float rotateBackDelay;
    /// <summary>
    /// Seconds since the last volley, compared with rotateBackDelay before the return starts.
    /// </summary>
    private float rotateBackTrigger;
    private float rotationSpeed;
    private float rotationStopAngle;
    private Quaternion targetRotation;
    private Quaternion fromRotation;
    private Quaternion initialRotation;

    [SerializeField]
	private WeaponSystem weaponSystem;

	[SerializeField]
	private ProjectileManager projectileManager;

	[SerializeField]
	private Animator animatorRef;

    /// <summary>
    /// Starts at 1, so the first idle check fires after just over 4 seconds of awake time, not 5.
    /// </summary>
    private float count = 1.0f;

    #endregion

    #region Public Accessors
    public static Agent Ref
	{
		get
		{
			return instance;
		}
	}

	public WeaponSystem Weapons
	{
		get
		{
			return weaponSystem;
		}
	}

	public ProjectileManager Projectiles
	{
		get
		{
			return projectileManager;
		}
	}
    #endregion

    #region Public Methods
    // Use this for initialization
    private void Awake()
    {
		instance = this;
		myTransform = transform;

		// The home rotation is the identity rotation, not the rotation the object had in the
		// scene.
		initialRotation = Quaternion.Euler(Vector3.zero);

		rotateBackSpeed = ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyRotateBackSpeed);
		rotateBackDelay = ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyRotateBackDelay);

		rotationSpeed = ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyAgentRotationSpeed);
		rotationStopAngle = ShooterGameConstants.Instance.GetDataAsFloat(ShooterStringConstants.KeyAgentRotationStopAngle);

		// GSM must already exist when this Awake runs; OnDestroy removes both handlers again.
		GSM.Instance.FSM.onGamePause += HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause += HandleonGameUnpause;
    }

	void OnDestroy()
	{
		GSM.Instance.FSM.onGamePause -= HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause -= HandleonGameUnpause;

		instance = null;
	}

	// Update is called once per frame
	void Update ()
    {
        // While asleep the idle timer and any turn or return in progress stay frozen.
        if (!awake)
		{
			return;
		}
        count += Time.deltaTime;
        if (Input.GetMouseButtonDown(0))
        {
            // A click only cancels the clip queued by the last idle check; it does not reset
            // count.
            isSleeping = false;
        }
        // Resetting count to 0 makes later checks fire every 5 seconds of awake time, and none
        // fire once the game is in its End state.
        if (count>5 && !GSM.Instance.FSM.CurrentState.Equals(ShooterGameFSM.GameStates.End))
        {
            isSleeping = true;
            count = 0;
            StartCoroutine("PlayRandomIdleSound");
           
        }
        
		if (rotate)
		{
			// The blend factor is a share of the remaining angle each frame, so the turn slows as
			// it closes in: speed 10 at 60 fps moves about one sixth of what is left.
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, targetRotation, Time.deltaTime * rotationSpeed);

			// The blend only approaches the target, so the turn snaps to it once inside
			// rotationStopAngle and then fires.
			if (Quaternion.Angle(targetRotation, myTransform.rotation) <= rotationStopAngle)
			{
				myTransform.rotation = targetRotation;
				rotate = false;
				rotateBack = true;
				rotateBackTrigger = 0;

                // IsOverheating is read again before each gun, so if it becomes true between shots
                // the remaining guns do not fire.
                if (!weaponSystem.IsOverheating)
                { PullTrigger(leftGunTop); }
                if (!weaponSystem.IsOverheating)
                { PullTrigger(LeftGunDown); }
                if (!weaponSystem.IsOverheating)
                { PullTrigger(rightGunTop); }
                if (!weaponSystem.IsOverheating)
                { PullTrigger(rightGunDown); }
            }
		}
        

		else if (rotateBack)
		{
			rotateBackTrigger += Time.deltaTime;
	    	if (rotateBackTrigger >= rotateBackDelay)
			{
				// The return uses the same slowing blend as the turn, but with rotateBackSpeed and
				// toward initialRotation.
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, initialRotation, Time.deltaTime * rotateBackSpeed);

				if (Quaternion.Angle(initialRotation, myTransform.rotation) <= 0)
				{
					myTransform.rotation = initialRotation;
					rotateBackTrigger = 0;
					rotateBack = false;
				}
			}
		}
	}

    /// <summary>
    /// After one second, plays nothing if a click cleared isSleeping. Otherwise Random.Range(0, 2)
    /// returns 0 or 1 with equal chance, choosing one of two voice-over clips, which is marked
    /// interruptible by its object's instance ID.
    /// </summary>
    System.Collections.IEnumerator PlayRandomIdleSound()
    {
        yield return new WaitForSeconds(1);
        if (isSleeping)
        {
            var random = UnityEngine.Random.Range(0, 2);
            if (random > 0)
            {
                GSM.Instance.SFX.MakeInterruptible(GSM.Instance.SFX.PlayOneShot("Vo_e5p4g2", GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO).gameObject.GetInstanceID().ToString());
            }
            else
            {
                GSM.Instance.SFX.MakeInterruptible(GSM.Instance.SFX.PlayOneShot("Vo_e5p4g3", GSM.DefaultVoiceOverOptions, StringConstants.AudioCategoryVO).gameObject.GetInstanceID().ToString());
            }
        }
    }

    /// <summary>
    /// Reload must come before FireWeapon, and UpdateLookAt uses the point stored by SetLookAt in
    /// FaceTowardsAndShoot.
    /// </summary>
    void PullTrigger(Transform number_Of_Gun)
    {
        Projectile projectile = projectileManager.GetProjectile(ShooterStringConstants.TempProjectileKey);
        projectile.Reset();
        weaponSystem.Reload(projectile);
        weaponSystem.UpdateLookAt();
        weaponSystem.FireWeapon(number_Of_Gun);
        MuzzileFire.SetActive(true);
    }

    private void HandleonGameUnpause()
    {
        Wake();
    }

    private void HandleonGamePause()
    {
        Sleep();
    }

    /// <summary>
    /// Sleeping first keeps Update idle until a later Wake or Idle.
    /// </summary>
    public void Initialize()
	{
		Sleep();

		weaponSystem.ResetAll();
		projectileManager.Initialize();
	}

	public void ShootRight()
	{
		animatorRef.SetTrigger(shootRightHash);
	}

	public void ShootLeft()
	{
		animatorRef.SetTrigger(shootLeftHash);
	}
    public void ShootMid()
    {
        animatorRef.SetTrigger(shootMidHash);
    }


    /// <summary>
    /// The particle is shown on every call, while the animation trigger fires only outside the jam
    /// state.
    /// </summary>
    public void GunJammed()
    {
        GunJamParticle.SetActive(true);
        if (animatorRef.GetCurrentAnimatorStateInfo(0).nameHash != gunJamStateHash)
		{
			animatorRef.SetTrigger(gunJamHash);
		}
	}

	public void FaceTowardsAndShoot(Vector3 towardsPosition)
	{
		weaponSystem.SetLookAt(towardsPosition);
        
		// The hit point is flattened to the agent's own height, so the rotation is yaw only: at
		// (0,1,0) a hit at (3,5,4) gives the look vector (3,0,4).
		Vector3 dir = new Vector3(towardsPosition.x, myTransform.position.y, towardsPosition.z);
		
		targetRotation = Quaternion.LookRotation(dir - myTransform.position);

        rotate = true;
    }

    /// <summary>
    /// Wake and Idle do the same thing.
    /// </summary>
    public void Wake()
    {
        awake = true;
        animatorRef.SetTrigger(setIdleHash);
    }

    public void Idle()
    {
        awake = true;
        animatorRef.SetTrigger(setIdleHash);
    }

    /// <summary>
    /// Clears awake, which freezes Update, and plays the stopped animation.
    /// </summary>
    public void Sleep()
    {
        awake = false;
        animatorRef.SetTrigger(stoppedHash);
    }
    #endregion
}
