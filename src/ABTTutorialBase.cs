/*
 * Tutorial step base: Init replaces the completion callback and runs the subclass setup, and
 * Complete runs the subclass teardown before invoking that callback.
 */
using System;
using UnityEngine;

public abstract class ABTTutorialBase : MonoBehaviour {

	protected event Action _callback;

	public void Init(Action callback) {
		_callback = callback;
		OnInit();
	}

	public void Complete() {
		OnComplete();
		if (_callback != null) {
			_callback();
		}
	}

	protected abstract void OnInit();
	protected abstract void OnComplete();
}
