using UnityEngine;

/// <summary>
/// This class has only empty Start and Update methods.
/// </summary>
public class ShooterScoreManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
  
    
	}
	
	// Update is called once per frame
	void Update () {
  
    
	}
	
}
