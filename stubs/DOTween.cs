// Stand-in for the DOTween library (DG.Tweening), which cannot be had here: a small tween engine
// written from the game's calls. Tweens interpolate frame by frame as Player.Frame steps them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	/// <summary>
	/// Only two eases exist here, where DOTween has many; OutBack overshoots the end and settles
	/// back, as in DOTween.
	/// </summary>
	public enum Ease { OutQuad, OutBack }

	public class Tween
	{
		internal Transform target;
		internal Func<Vector3> get;
		internal Action<Vector3> set;
		internal Vector3 from, to;
		internal int axis = -1;
		internal float duration, delay, elapsed;
		internal bool started, paused;
		Ease ease;
		TweenCallback onPlay, onComplete;

		public Tween SetDelay (float delay) { this.delay = delay; return this; }
		public Tween SetEase (Ease ease) { this.ease = ease; return this; }
		public Tween OnPlay (TweenCallback action) { onPlay = action; return this; }
		public Tween OnComplete (TweenCallback action) { onComplete = action; return this; }

		/// <summary>Returns false once the tween is over.</summary>
		internal bool Step (float deltaTime)
		{
			if (paused)
				return true;
			elapsed += deltaTime;
			if (elapsed < delay)
				return true;
			if (!started) {
				started = true;
				if (get != null)
					from = get ();
				if (onPlay != null)
					onPlay ();
			}
			float t = duration <= 0 ? 1 : Math.Min (1, (elapsed - delay) / duration);
			Apply (t);
			if (t < 1)
				return true;
			if (onComplete != null)
				onComplete ();
			return false;
		}

		internal void Apply (float t)
		{
			if (set == null)
				return;
			float u = t - 1;
			float eased = ease == Ease.OutBack ? 1 + 2.70158f * u * u * u + 1.70158f * u * u : 1 - u * u;
			Vector3 v = t >= 1 ? to : Vector3.Lerp (from, to, eased), now = get ();
			if (axis == 0)
				now.x = v.x;
			else if (axis == 1)
				now.y = v.y;
			else
				now = v;
			set (now);
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall (float delay, TweenCallback callback)
		{
			Tween tween = new Tween ().SetDelay (delay).OnComplete (callback);
			DOTween.tweens.Add (tween);
			return tween;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween> ();

		internal static void Step (float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray ())
				if (tweens.Contains (tween) && (tween.target == null && tween.set != null || !tween.Step (deltaTime)))
					tweens.Remove (tween);
		}

		static Tween To (Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 to, float duration, int axis = -1)
		{
			Tween tween = new Tween { target = target, get = get, set = set, to = to, duration = duration, axis = axis };
			tweens.Add (tween);
			return tween;
		}

		static Tween Move (Transform t, Vector3 to, float duration, int axis = -1) { return To (t, () => t.position, v => t.position = v, to, duration, axis); }
		static Tween LocalMove (Transform t, Vector3 to, float duration, int axis = -1) { return To (t, () => t.localPosition, v => t.localPosition = v, to, duration, axis); }

		public static Tween DOMove (this Transform t, Vector3 to, float duration) { return Move (t, to, duration); }
		public static Tween DOMoveX (this Transform t, float x, float duration) { return Move (t, new Vector3 (x, 0, 0), duration, 0); }
		public static Tween DOMoveY (this Transform t, float y, float duration) { return Move (t, new Vector3 (0, y, 0), duration, 1); }
		public static Tween DOLocalMove (this Transform t, Vector3 to, float duration) { return LocalMove (t, to, duration); }
		public static Tween DOLocalMoveX (this Transform t, float x, float duration) { return LocalMove (t, new Vector3 (x, 0, 0), duration, 0); }
		public static Tween DOLocalMoveY (this Transform t, float y, float duration) { return LocalMove (t, new Vector3 (0, y, 0), duration, 1); }
		public static Tween DORotate (this Transform t, Vector3 to, float duration) { return To (t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler (v), to, duration); }
		public static Tween DOScale (this Transform t, Vector3 to, float duration) { return To (t, () => t.localScale, v => t.localScale = v, to, duration); }

		public static void DOPause (this Transform t)
		{
			tweens.FindAll (tween => tween.target == t).ForEach (tween => tween.paused = true);
		}

		/// <summary>Kills the transform's tweens; with complete, sets them at their end first.</summary>
		public static void DOKill (this Transform t, bool complete)
		{
			foreach (Tween tween in tweens.FindAll (tween => tween.target == t)) {
				if (complete && tween.started)
					tween.Apply (1);
				tweens.Remove (tween);
			}
		}
	}
}
