/*
 * A process-wide singleton that forwards every touch query and lifecycle call to the
 * AGTouchProducer last given to SetProducer, which therefore has to run before any other call.
 */
using UnityEngine;

public class AGTouchInput {

	private static AGTouchInput ONLY_INSTANCE = new AGTouchInput();
	private AGTouchProducer producer;
	
	private AGTouchInput() {
	}
	
	public void Dispose() {
		// After Dispose, GetInstance returns null and nothing creates a new instance.
		ONLY_INSTANCE = null;
	}
	 
	public static AGTouchInput GetInstance(){
		return ONLY_INSTANCE;
	}
	
	public void SetProducer(AGTouchProducer producer) {
		this.producer = producer;
	}
	
	public AGTouch[] GetTouches() {
		return this.producer.GetTouches();
	}
	
	public int GetTouchCount() {
		return this.producer.GetTouchCount();
	}
	
	public Vector2 GetDragInput() {
		return this.producer.GetDragInput();
	}
	
	public bool HasQuickTapped() {
		return producer.HasQuickTapped();
	}
	
	public void Activate() {
		this.producer.Activate();
	}
	
	public void Deactivate() {
		this.producer.Deactivate();
	}
	
	public void Update() {
		this.producer.Update();
	}
	
	public void SetUICamera(Camera uiCamRef) {
		this.producer.SetUICamera(uiCamRef);
	}
}
