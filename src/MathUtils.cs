using UnityEngine;
using System;

/// <summary>
/// Quaternion SQUAD: a smooth spline through key rotations, with the inner control rotations
/// from GetSquadIntermediate.
/// </summary>
public class MathUtils {

	/// <summary>
	/// Control rotation at q1 between neighbours q0 and q2: q1 * exp(-(log(q1^-1 q0) + log(q1^-1 q2)) / 4).
	/// </summary>
	public static Quaternion GetSquadIntermediate(Quaternion q0, Quaternion q1, Quaternion q2) {
		Quaternion inv = new Quaternion(-q1.x, -q1.y, -q1.z, q1.w);
		Quaternion l0 = Log(inv * Near(q1, q0));
		Quaternion l2 = Log(inv * Near(q1, q2));
		Quaternion sum = new Quaternion(-(l0.x + l2.x) / 4, -(l0.y + l2.y) / 4, -(l0.z + l2.z) / 4, 0);
		return q1 * Exp(sum);
	}

	/// <summary>
	/// squad(t) = slerp(slerp(p, q, t), slerp(a, b, t), 2t(1 - t)); p at t = 0, q at t = 1.
	/// </summary>
	public static Quaternion GetQuatSquad(float t, Quaternion p, Quaternion q, Quaternion a, Quaternion b) {
		return SlerpNoInvert(SlerpNoInvert(p, Near(p, q), t), SlerpNoInvert(a, Near(a, b), t), 2 * t * (1 - t));
	}

	// The sign of `to` that lies on the same hemisphere as `from`.
	static Quaternion Near(Quaternion from, Quaternion to) {
		if (from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w >= 0) return to;
		return new Quaternion(-to.x, -to.y, -to.z, -to.w);
	}

	static Quaternion Log(Quaternion q) {
		double w = Math.Max(-1.0, Math.Min(1.0, q.w));
		double angle = Math.Acos(w), sin = Math.Sin(angle);
		if (Math.Abs(sin) < 1e-6) return new Quaternion(q.x, q.y, q.z, 0);
		float k = (float)(angle / sin);
		return new Quaternion(q.x * k, q.y * k, q.z * k, 0);
	}

	static Quaternion Exp(Quaternion q) {
		double angle = Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z);
		float k = angle < 1e-6 ? 1f : (float)(Math.Sin(angle) / angle);
		return new Quaternion(q.x * k, q.y * k, q.z * k, (float)Math.Cos(angle));
	}

	static Quaternion SlerpNoInvert(Quaternion a, Quaternion b, float t) {
		double dot = Math.Max(-1.0, Math.Min(1.0, a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w));
		double angle = Math.Acos(dot), sin = Math.Sin(angle);
		float ka = 1 - t, kb = t;
		if (Math.Abs(sin) > 1e-6) {
			ka = (float)(Math.Sin((1 - t) * angle) / sin);
			kb = (float)(Math.Sin(t * angle) / sin);
		}
		return new Quaternion(a.x * ka + b.x * kb, a.y * ka + b.y * kb, a.z * ka + b.z * kb, a.w * ka + b.w * kb);
	}
}
