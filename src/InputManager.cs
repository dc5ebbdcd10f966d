/*
 * Routes the first touch to InputBase components and tracks its world-space position and per-frame
 * delta. Each Process call first sends the touch phase to every focused object. It then raycasts
 * the touch point and notifies the hit object only if that object is not focused, so no object
 * hears a touch twice. Init must run before Process or any focus call, because it creates the
 * focus list.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour {
	public static InputManager Instance = null;

	public LayerMask touchInputMask;
	List<InputBase> focused;

	Vector2 touchPosition;
	Vector2 prevTouchPosition;
	Vector2 deltaPosition;
	bool lockTouchListener;

	void Awake() {
		Instance = this;
	}

	public void Init() {
		focused = new List<InputBase>();
		lockTouchListener = false;

		touchPosition = new Vector2();
		prevTouchPosition = new Vector2();
		deltaPosition = new Vector2();
	}

	public void Release() {
		focused.Clear();
		lockTouchListener = false;
	}

	public void LockListener(bool _lock) {
		lockTouchListener = _lock;
	}

	public bool IsListenerLocked() {
		return lockTouchListener;
	}

	public Vector2 GetTouchPosition() {
		return touchPosition;
	}

	public Vector2 GetDeltaPosition() {
		return deltaPosition;
	}

	public bool HasFocusedObjects() {
		return focused.Count > 0;
	}

	public void SetFocus(InputBase _focus) {
		focused.Add(_focus);
	}

	public void RemoveFocus(InputBase _focus) {
		focused.Remove(_focus);
	}

	public void ClearFocus() {
		focused.Clear();
	}

	void CheckTouch(TouchPhase phase, Vector3 position) {
		Vector3 pos = Camera.main.ScreenToWorldPoint(position);
		
		// A ray with zero direction works as a point test, returning only a collider on the mask
		// that lies under the touch point.
		RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, 20f, touchInputMask);

		if(hit.collider != null) {
			GameObject obj = hit.transform.gameObject;
			InputBase input = obj.GetComponent<InputBase>();
			if(input) {
				Touch(input, phase, hit.point);
			}
		}
	}

	bool Touch(InputBase input, TouchPhase phase, Vector2 point, bool focus=false) {
		bool result = false;
		// Focused objects are reached only from FocusedItems (focus=true) and unfocused ones only
		// from CheckTouch, which keeps the two paths apart. Stationary is handled as a move.
		if(input != null && input.IsFocused()==focus) {
			if(phase==TouchPhase.Began) {
				result = input.OnTouchDown(point);
			}

			if(phase==TouchPhase.Ended) {
				result = input.OnTouchUp(point);
			}

			if(phase==TouchPhase.Moved || phase==TouchPhase.Stationary) {
				result = input.OnTouchMove(point);
			}

			if(phase==TouchPhase.Canceled) {
				result = input.OnTouchExit(point);
			}
		}
		return result;
	}

	void FocusedItems() {
		TouchPhase phase = TouchPhase.Began;
		Vector3 position = new Vector3();
		if(Input.touchCount>0) {
			Touch touch = Input.GetTouch(0);
			phase = touch.phase;
			position = touch.position;
		}
		position = Camera.main.ScreenToWorldPoint(position);
		// With no touch the phase stays Began, so nothing is sent. Looping backwards lets a
		// handler remove itself from the focus list during the loop.
		if(phase!=TouchPhase.Began) {
			for(int i=focused.Count-1;i>=0;i--) {
				InputBase input = focused[i];
				Touch(input, phase, position, true);
			}
		}
	}

	public void Process() {
		// This is saved before the lock check, so a locked frame keeps the previous delta. On
		// Began, prev is reset below, so a new touch starts with a zero delta instead of a jump
		// from the old finger position.
		prevTouchPosition = touchPosition;
		if(lockTouchListener) {
			return;
		}

		FocusedItems();

		if(Input.touchCount>0) {
			Touch touch = Input.GetTouch(0);
			CheckTouch(touch.phase, touch.position);

			touchPosition = Camera.main.ScreenToWorldPoint(touch.position);
			if (touch.phase == TouchPhase.Began)
				prevTouchPosition = touchPosition;
		} 

		deltaPosition = touchPosition - prevTouchPosition;
	}
}
