using UnityEngine;

/// <summary>
/// Header for the end screen, relying entirely on the base setup.
/// </summary>
public class EndScreenHeader : HeaderBaseClass {
	// Use this for initialization
	void Start () {
		Init();
	}
	
	public override void Init(){
		base.Init();
	}
}
