using UnityEngine;

/// <summary>
/// A touchable object. InputManager calls it when a touch on its collider begins, moves, ends or is
/// cancelled, and with every phase after the start while the object holds the focus.
/// </summary>
public abstract class InputBase : MonoBehaviour
{
	bool focused;

	public abstract bool OnTouchDown (Vector2 point);

	public virtual bool OnTouchUp (Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchMove (Vector2 point)
	{
		return false;
	}

	public virtual bool OnTouchExit (Vector2 point)
	{
		return false;
	}

	public bool IsFocused ()
	{
		return focused;
	}

	protected void SetFocus ()
	{
		focused = true;
		InputManager.Instance.SetFocus (this);
	}

	protected void RemoveFocus ()
	{
		focused = false;
		InputManager.Instance.RemoveFocus (this);
	}
}
