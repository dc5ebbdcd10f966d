/*
 * Declares a parameterless Callback delegate and a four-value TRANSITION_TYPE enum.
 */
using UnityEngine;




using DG.Tweening;

public delegate void Callback ();

public enum TRANSITION_TYPE
{
	POSITION,
	ROTATION,
	COLOR,
	SCALE
}
