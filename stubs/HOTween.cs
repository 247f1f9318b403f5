// Stand-in for the HOTween tween library (Holoville.HOTween): To() moves one named Transform property
// from its value now to the end value over engine frames, along the ease curve, and calls OnComplete
// once at the end. A rotation's end value is a Quaternion or Euler angles as a Vector3, which may pass
// 360 degrees to turn more than once. The engine's frame loop (Engine.Frame) drives it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Core {
	public class TweenDelegate {
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween {
	using Holoville.HOTween.Core;

	public enum EaseType { Linear, EaseInQuad, EaseInQuint, EaseOutQuint, EaseOutSine, EaseOutBounce }

	public enum CallbackType { OnComplete }

	public class TweenParms {
		internal string prop;
		internal object end;
		internal EaseType ease;
		public TweenParms Prop(string name, object endValue) { prop = name; end = endValue; return this; }
		public TweenParms Ease(EaseType type) { ease = type; return this; }
	}

	public class Tweener {
		internal UnityEngine.Object target;
		internal PropertyInfo property;
		internal object from;
		internal TweenParms parms;
		internal float duration;
		internal double elapsed;
		internal TweenDelegate.TweenCallback onComplete;

		public Tweener ApplyCallback(CallbackType type, TweenDelegate.TweenCallback callback) {
			onComplete = callback;
			return this;
		}
	}

	public static class HOTween {
		static readonly List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(UnityEngine.Object target, float duration, TweenParms parms) {
			PropertyInfo p = target.GetType().GetProperty(parms.prop);
			Tweener t = new Tweener { target = target, property = p, from = p.GetValue(target), parms = parms, duration = duration };
			tweens.Add(t);
			return t;
		}

		internal static void Clear() { tweens.Clear(); }

		internal static void Update(float dt) {
			foreach (Tweener t in tweens.ToList()) {
				if (t.target == null) {
					tweens.Remove(t);
					continue;
				}
				t.elapsed += dt;
				float k = t.duration > 0 ? (float)Math.Min(1, t.elapsed / t.duration) : 1;
				float e = Ease(t.parms.ease, k);
				object value;
				if (t.from is Quaternion)
					value = Quaternion.Euler(Vector3.Lerp(((Quaternion)t.from).eulerAngles, t.parms.end is Vector3 ? (Vector3)t.parms.end : ((Quaternion)t.parms.end).eulerAngles, e));
				else
					value = Vector3.Lerp((Vector3)t.from, (Vector3)t.parms.end, e);
				t.property.SetValue(t.target, value);
				if (k >= 1) {
					tweens.Remove(t);
					if (t.onComplete != null)
						t.onComplete();
				}
			}
		}

		static float Ease(EaseType type, float t) {
			switch (type) {
			case EaseType.EaseInQuad: return t * t;
			case EaseType.EaseInQuint: return t * t * t * t * t;
			case EaseType.EaseOutQuint: return 1 - (float)Math.Pow(1 - t, 5);
			case EaseType.EaseOutSine: return (float)Math.Sin(t * Math.PI / 2);
			case EaseType.EaseOutBounce:
				// Four falling arcs of shrinking height that end at 1.
				float[] ends = { 1 / 2.75f, 2 / 2.75f, 2.5f / 2.75f, 1 }, mids = { 0, 1.5f / 2.75f, 2.25f / 2.75f, 2.625f / 2.75f }, lows = { 0, 0.75f, 0.9375f, 0.984375f };
				int i = 0;
				while (t > ends[i])
					i++;
				return 7.5625f * (t - mids[i]) * (t - mids[i]) + lows[i];
			default: return t;
			}
		}
	}
}
