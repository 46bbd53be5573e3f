using UnityEngine;

public class InputManager : GameSystem {

	[SerializeField] private bool mode2D; 
	[SerializeField] private bool mode3D; 

	private AGTouchInput touchInput;


	#region MonoBehaviour Methods

	// Use this for initialization
	void Awake () {
		touchInput = AGTouchInput.GetInstance();
	}

	// Use this for initialization
	void Start () {
		// The mode flags are passed by value, so changing the serialized fields after Start does
		// not affect the producer.
		touchInput.SetProducer(new AGClickTouchProducer(mode2D, mode3D));
		// Registration comes after the producer is set, so the system is not registered before
		// touchInput has a producer.
		GSM.Instance.Register(this);
	}

	// Update is called once per frame
	void Update () {
		// Update Player Input
		touchInput.Update();
	}

	#endregion


	public override void Initialize ()
	{

	}

	public override void Dispose()
	{
		// touchInput is cleared here, so Update and SetUICameraReference must not run after
		// Dispose.
		touchInput.Dispose();
		touchInput = null;
	}

	public void SetUICameraReference(Camera uiCamRef)
	{
		touchInput.SetUICamera( uiCamRef );
	}
}
