using UnityEngine;

/// <summary>
/// A screen's controller: GameManager calls Init when the screen is shown, Process each frame while
/// it is shown, and Release when it is left.
/// </summary>
public abstract class BaseController : MonoBehaviour
{
	public abstract void Init ();

	public virtual void Release ()
	{
	}

	public virtual void Process ()
	{
	}
}
