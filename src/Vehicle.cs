using System;
using UnityEngine;

/// <summary>
/// Singleton tank that drives along a SimplePath, switching between idle, normal, crazy, attacked
/// and destroyed animator states. The tracked state hash gates each transition.
/// </summary>
public class Vehicle : MonoBehaviour 
{
	private static Vehicle	instance			= null;
	
	[SerializeField] private DamageManager	damageManager;		// internal damage manager that keeps track of the vehicle's their damages	
	[SerializeField] private VehicleAI		ai;					// AI that determines vehicle's decisions and actions
	[SerializeField] private Animator		animatorRef;		// The animator reference on the tank model gameObject
	[SerializeField] private Animator		anim;				// Dudes animator controller
	[SerializeField] private SimplePath		path;				// internal driver (provides auto navigation)
	
	//Audio
	private AudioSourceObject				currentSFX;
	
	// Animation Hashes
	private int								goNormalHash		= Animator.StringToHash("GoNormal"); 
	/// <summary>
	/// Triggers for the Animator, as opposed to the "Base Layer." full-path state hashes below,
	/// which are compared against tracked and current state.
	/// </summary>
	private int								goCrazyHash			= Animator.StringToHash("GoCrazy");
	private int								goIdleHash			= Animator.StringToHash("GoIdle");
	private int								normalStateHash		= Animator.StringToHash("Base Layer.normal");
	private int								crazyStateHash		= Animator.StringToHash("Base Layer.crazy");
	private int								idleStateHash		= Animator.StringToHash("Base Layer.idle");
	
	
	public Vector3 							Position 			{ get { return myTransform.position; } }
	
	// For recording the current state
	private int								currentStateHash;
	/// <summary>
	/// -1 means there is no earlier state, so Activate treats it like normal.
	/// </summary>
	private int								previousStateHash;
	
	//For checking the current animation
	private AnimatorStateInfo				stateInfo;
	private int								attackedStateHash	= Animator.StringToHash("Base Layer.attacked");
	private int								getAttackedHash		= Animator.StringToHash("Attacked");
	
	//Destroy Animation
	private int								destroyedLeftHash	= Animator.StringToHash("DestroyedLeft");
	/// <summary>
	/// Trigger for the right destroy animation, fired when the forward z is not positive.
	/// </summary>
	private int								destroyedRightHash	= Animator.StringToHash("DestroyedRight");
	private int								destroyedLeftStateHash	= Animator.StringToHash("Base Layer.destroyedLeft");
	private int								destroyedRightStateHash	= Animator.StringToHash("Base Layer.destroyedRight");
	
	private Transform						myTransform;
	private bool							alive				= false;
	private float							normalMoveSpeed;
	private float							crazyMoveSpeed;

	public static Vehicle Ref {
		get {
			return instance;
		}
	}
	
	public DamageManager Damage {
		get { 
          return damageManager; 
		}
	}
	
	public SimplePath Path {
		get { return path; }
	}
	
	public VehicleAI AI {
		get { return ai; }
	}
	
	public bool Alive {
		get { return alive; }
	}
	#region Unity Messages
	
	private void Awake() {
		// Last Awake wins; VehicleAI.Awake reads Vehicle.Ref.Path, so this must run before it.
		instance = this;
		myTransform = transform;
		
		// The animator starts idle, so the tracked hash is aligned with it here.
		currentStateHash = idleStateHash;
		previousStateHash = -1;
		animatorRef.SetTrigger(goIdleHash);
		
		GSM.Instance.FSM.onGamePause += HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause += HandleonGameUnpause;
    }	
	
	/// <summary>
	/// Named Destroy rather than OnDestroy, so Unity does not call it on object destruction; the
	/// pause handlers stay subscribed unless it is called elsewhere.
	/// </summary>
	private void Destroy() {
		GSM.Instance.FSM.onGamePause -= HandleonGamePause;
		GSM.Instance.FSM.onGameUnpause -= HandleonGameUnpause;
		
		instance = null;
	}
	
	private void HandleonGamePause() {
		// Zero weight on layer 0 freezes the visible base-layer pose while the game is paused.
		animatorRef.SetLayerWeight(0, 0.0f);
	}
	
	private void HandleonGameUnpause() {
		animatorRef.SetLayerWeight(0, 1.0f);
	}
	
	#endregion
	
	/// <summary>
	/// Wakes up the vehicle from idle and gets it ready for action.
	/// </summary>
	public void Initialize() {
        Assertion.AssertNotNull(path, "Vehicle.Initialize|path");
		
		// A tank destroyed in the last round is no longer tracked as destroyed, so a new round can
		// move it again.
		if(currentStateHash == destroyedLeftStateHash || currentStateHash == destroyedRightStateHash) {
			currentStateHash = -1;
		}
		
		// sets it's current state to idle
		if(currentStateHash != idleStateHash) {
			// A trigger is only needed when the tracked state has moved away from idle.
			animatorRef.SetTrigger(goIdleHash);	
		}
		
		// sets up the vehicle's components
		path.Initialize();
		// Order: path, damage, then AI; AI.Initialize calls back into Vehicle to set the path
		// speed, so the path must be ready first.
		damageManager.Initialize();
		ai.Initialize();

        //Retain the animator layer back to normal
        animatorRef.SetLayerWeight(0, 1.0f);
		
		// Stops any looping driving or idle sound left from a previous round.
		StopSFX();
	}
	
	/// <summary>
	/// Gets the vehicle to start moving on the path.
	/// It starts with normal rush towards the trigger.
	/// </summary>
	public void Activate() {
        Assertion.AssertNotNull(path, "Vehicle.Start|path");

        path.Activate();
        ai.Activate();

        // Resumes the mode held before the last state change: normal when there was none or it was
        // attacked, crazy if it was crazy, otherwise idle.
        if (previousStateHash == normalStateHash || previousStateHash == -1 || previousStateHash == attackedStateHash)
            GoNormal();

        else if (previousStateHash == crazyStateHash)
            GoCrazy();
        else GoIdle();

        // Undoes the freeze set by Deactivate.
        animatorRef.speed = 1.0f;

        damageManager.StartManager();
        alive = true;
	} 
	
	/// <summary>
	/// Stops the vehicle movement and puts it back to idle.
	/// </summary>
	public void Deactivate() {
        Assertion.AssertNotNull(path, "Vehicle.Stop|path");


        // The AI is stopped before the path so it cannot issue a direction change on a stopped
        // path.
        ai.Deactivate();
		path.Deactivate();
		GoIdle();
		// A speed of 0 freezes every animator layer until Activate sets it back to 1.
		animatorRef.speed = 0;
		alive = false;
	}
	
	/// <summary>
	/// Stops the vehicle permanently as part of the restart or end game sequence.
	/// </summary>
	public void Stop() 
	{
		// Unlike Deactivate, this keeps the animator running and the state unchanged, and stops
		// the sound.
		ai.Deactivate();
		path.Deactivate();
		StopSFX();
	}
	
	/// <summary>
	/// Activation function when ready for battle.
	/// </summary>
	/// <param name="active">If set to <c>true</c> activates the path, otherwise deactivates it</param>
	public void SetMovementEnabled(bool active) 
	{
		// Both branches play the driving sound, including when the tank stops at a wall.
		if (active)
		{
			PlayNormalSFX();
			path.Activate();
		}
		else
		{
			PlayNormalSFX();
			path.Deactivate();
		}
	}
	
	/// <summary>
	/// Sets the vehicle to go into crazy mode (faster, define newly in path).
	/// </summary>
	public void GoCrazy() 
	{
        // Re-entering the same state would re-fire the trigger, and destroyed states are final.
        if (currentStateHash == crazyStateHash)
            return;

        if (currentStateHash == destroyedLeftStateHash || currentStateHash == destroyedRightStateHash)
            return;

        animatorRef.SetTrigger(goCrazyHash);

        previousStateHash = currentStateHash;
        currentStateHash = crazyStateHash;

        // Uses the speed last registered by RegisterMoveSpeeds; it stays 0 until a difficulty has
        // been applied.
        path.SetMoveSpeed(crazyMoveSpeed);
	}
	
	/// <summary>
	/// Returns the vehicle back to normal movement.
	/// </summary>
	public void GoNormal() 
	{
        if (currentStateHash == normalStateHash)
            return;

        if (currentStateHash == destroyedLeftStateHash || currentStateHash == destroyedRightStateHash)
            return;

        animatorRef.SetTrigger(goNormalHash);

        previousStateHash = currentStateHash;
        currentStateHash = normalStateHash;

        path.SetMoveSpeed(normalMoveSpeed);
		
		PlayNormalSFX();
	}
	
	/// <summary>
	/// Initiates the player's vehicle's idle state where they are not affecting the world around them.
	/// </summary>
	public void GoIdle() 
	{
        // Sets the idle trigger, the tracked state and the path speed.
        if (currentStateHash == idleStateHash)
            return;

        if (currentStateHash == destroyedLeftStateHash || currentStateHash == destroyedRightStateHash)
            return;

        animatorRef.SetTrigger(goIdleHash);

        previousStateHash = currentStateHash;
        currentStateHash = idleStateHash;

        // Speed 0 holds the tank in place while the path stays active.
        path.SetMoveSpeed(0);
		
		PlayNormalSFX();
	}
	
	/// <summary>
	/// Sets the vechile to "get attacked" stage. In this stage, the tank will stop moving when getting attacked
	/// </summary>
	public void GetAttacked()
	{
        // The inner check always holds after this return; attackedStateHash is stored as the
        // tracked state.
        if (currentStateHash == destroyedLeftStateHash || currentStateHash == destroyedRightStateHash)
            return;

        if (currentStateHash != destroyedLeftStateHash && currentStateHash != destroyedRightStateHash)
        {
            path.SetMoveSpeed(0);

            previousStateHash = currentStateHash;
            currentStateHash = attackedStateHash;

            animatorRef.SetTrigger(getAttackedHash);
        }
	}

    /// <summary>
    /// Stops the tank and plays the destroy animation that matches its facing.
    /// </summary>
    public void DestroyCompletely()
    {
        if (currentStateHash == destroyedLeftStateHash || currentStateHash == destroyedRightStateHash)
            return;

        // The previous state is cleared and the tracked state records the destroyed side.
        previousStateHash = -1;
        currentStateHash = myTransform.forward.z > 0 ? destroyedLeftStateHash : destroyedRightStateHash;
        path.SetMoveSpeed(0);
        
        // A forward vector with positive z uses the left animation; otherwise the path
        // snap-rotates first.
        if (myTransform.forward.z > 0)
        {
            animatorRef.SetTrigger(destroyedLeftHash);
        }
        else
        {
            path.SnapRotate();
            animatorRef.SetTrigger(destroyedRightHash);
        }
    }

    /// <summary>
    /// Tells the path to immediately change direction
    /// </summary>
    public void ChangeDirection() {
        Assertion.AssertNotNull(path, "Vehicle.ChangeDirection|path");
		
		// Clearing the pummel flag stops WaitForPummellingToFinish from changing direction again
		// once it times out.
		ai.ForceDisablePummelling();    // cancel any pending wall pummels        
        path.Next(true);                // tells the path to move to the next direction. Passing 'true' tells the path it's a forced direct change and to not wait until it has reached end of a curve to perform direction change.
        
		PlayNormalSFX();
	}
	
	/// <summary>
	/// Tells the vehicle AI to increase level of difficulty
	/// </summary>
	public void IncreaseVehicleDifficulty() {
        Assertion.AssertNotNull(ai, "Vehicle.DecreaseVehicleDifficulty|ai");
	
		ai.IncreaseDifficulty();
	}
	
	/// <summary>
	/// Tells the vehicle AI to decrease level of difficulty.
	/// </summary>
	public void DecreaseVehicleDifficulty() {
		Assertion.AssertNotNull(ai, "Vehicle.DecreaseVehicleDifficulty|ai");
		
		ai.DecreaseDifficulty();
	}
	
	/// <summary>
	/// Registers the move speeds of normal and crazy.
	/// This was added since the vehicle's move speed gets altered during level progress.
	/// - set before level starts for initialization
	/// - set after level ends for resetting speeds
	/// </summary>
	/// <param name="normalSpeed">Vehicle's normal speed</param>
	/// <param name="crazySpeed">Vehicle's crazy speed</param>
	public void RegisterMoveSpeeds(float normalSpeed, float crazySpeed) {
		// Stores speeds only; nothing is applied to the path until GoNormal, GoCrazy or
		// SetNormalMoveSpeed runs.
		normalMoveSpeed = normalSpeed;
		crazyMoveSpeed = crazySpeed;
	}
	
	/// <summary>
	/// Sets the vehicle's move speed.
	/// </summary>
	/// <param name="speed">vehicle's final normal speed</param>
	public void SetNormalMoveSpeed(float speed) {
        Assertion.AssertNotNull(path, "Vehicle.SetMoveSpeed|path");

		normalMoveSpeed = speed;
		// Applied at once, even if the tank is currently crazy or idle.
		path.SetMoveSpeed(normalMoveSpeed);
	}
	
	/// <summary>
	/// Determines if the vehicle mode is currently normal.
	/// </summary>
	/// <returns><c>true</c>, if normal, <c>false</c> otherwise.</returns>
	public bool IsNormal() {
		// Reads the animator's actual current state on layer 0, not the tracked hash, so it lags
		// during transitions.
		stateInfo = animatorRef.GetCurrentAnimatorStateInfo(0);
		return stateInfo.nameHash == normalStateHash;
	}
	
	/// <summary>
	/// Determines if the vehicle mode is currently crazy.
	/// </summary>
	/// <returns><c>true</c> if crazy <c>false</c> otherwise.</returns>
	public bool IsCrazy() {
		stateInfo = animatorRef.GetCurrentAnimatorStateInfo(0);
		return stateInfo.nameHash == crazyStateHash;
	}
	
	public bool IsAttacked() {
		stateInfo = animatorRef.GetCurrentAnimatorStateInfo(0);
		return stateInfo.nameHash == attackedStateHash;
	}
	
	public void HideDamageSpots() {
		damageManager.DisableAll();
	}
	#region Audio
	public void SetVolume(int volume)
	{
		// Throws if no sound has been started yet, since currentSFX is null until then.
		currentSFX.SetVolume(volume);
	}
	
	private void PlayNormalSFX()
	{
		if (currentSFX != null && currentSFX.Source.clip.name.Equals("SFX_Tank_Driving") && currentSFX.Source.isPlaying) {
			return;
		}
		// check if currently playing SFX is SFX_Tank_Idle
		// they will clash hence stop SFX_Tank_Idle 
		if (currentSFX != null && currentSFX.Source.clip.name.Equals("SFX_Tank_Idle")) {
			currentSFX.Mute();
		}
		this.currentSFX = GSM.Instance.SFX.PlayOneShot("SFX_Tank_Driving", GSM.DefaultSFXOptions.volume, true, true, false, StringConstants.AudioCategorySFX);
	}
	
	private void PlayIdleSFX()
	{
		// check if currently playing SFX is SFX_Tank_Driving
		// they will clash hence stop SFX_Tank_Driving 
		if (currentSFX != null && currentSFX.Source.clip.name.Equals("SFX_Tank_Driving")) {
			currentSFX.Mute();
		}
		this.currentSFX = GSM.Instance.SFX.PlayOneShot("SFX_Tank_Idle", GSM.DefaultSFXOptions.volume, true, true, false, StringConstants.AudioCategorySFX);
	}
	
	private void StopSFX() {
		if(currentSFX != null) {
			currentSFX.Stop();
		}
	}
	
	#endregion
}
