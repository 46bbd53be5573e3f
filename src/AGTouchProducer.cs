using UnityEngine;

/// <summary>
/// Source of the touches that AGTouchInput hands out. Update is called once per frame by the
/// owner (InputManager), since a producer is not a MonoBehaviour.
/// </summary>
public interface AGTouchProducer
{
	AGTouch[] GetTouches();
	int GetTouchCount();
	Vector2 GetDragInput();
	bool HasQuickTapped();

	void Activate();
	void Deactivate();
	void Update();

	void SetUICamera(Camera uiCamRef);
}
