// Stand-in for the iTween tween library (no registry serves it): ScaleTo and PunchScale move an
// object's localScale over scaled time. A tween is a component on its object; when it starts, after
// its delay, it replaces the one running there.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutElastic, easeInBack, easeOutBounce }

	private Vector3 from, to;
	private float time, delay, elapsed;
	private bool punch, running;
	private EaseType ease;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, args, false); }

	// Pushes the scale out by x, y, z and lets it swing back to where it started.
	public static void PunchScale(GameObject target, Hashtable args) { Add(target, args, true); }

	static void Add(GameObject target, Hashtable args, bool punch) {
		iTween tween = target.AddComponent<iTween>();
		Vector3 scale = punch ? Vector3.zero : target.transform.localScale;
		tween.to = new Vector3(Read(args, "x", scale.x), Read(args, "y", scale.y), Read(args, "z", scale.z));
		tween.time = Read(args, "time", 1);
		tween.delay = Read(args, "delay", 0);
		tween.punch = punch;
		if (args.ContainsKey("easetype")) tween.ease = (EaseType)args["easetype"];
	}

	static float Read(Hashtable args, string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	void Update() {
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		if (!running) {
			running = true;
			from = transform.localScale;
			foreach (iTween other in gameObject.components.OfType<iTween>().Where(t => t != this && t.running).ToList()) other.Stop();
		}
		elapsed = Math.Min(elapsed + Time.deltaTime, time);
		float k = time > 0 ? elapsed / time : 1;
		transform.localScale = punch ? from + to * (float)(Math.Sin(k * 3 * Math.PI) * (1 - k)) : from + (to - from) * Ease(k);
		if (k >= 1) Stop();
	}

	void Stop() {
		enabled = false;
		gameObject.components.Remove(this);
	}

	float Ease(float k) {
		switch (ease) {
		case EaseType.easeInBack:
			return k * k * (2.70158f * k - 1.70158f);
		case EaseType.easeOutBounce:
			if (k < 1 / 2.75f) return 7.5625f * k * k;
			if (k < 2 / 2.75f) { k -= 1.5f / 2.75f; return 7.5625f * k * k + 0.75f; }
			if (k < 2.5f / 2.75f) { k -= 2.25f / 2.75f; return 7.5625f * k * k + 0.9375f; }
			k -= 2.625f / 2.75f;
			return 7.5625f * k * k + 0.984375f;
		default:
			return k >= 1 ? 1 : (float)(1 - Math.Pow(2, -10 * k) * Math.Cos(k * 20 * Math.PI / 3));
		}
	}
}
