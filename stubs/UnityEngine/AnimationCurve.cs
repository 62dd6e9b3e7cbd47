// Stand-in for UnityEngine.AnimationCurve and Keyframe: cubic Hermite evaluation with the keys' tangents, clamped at both ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		float m_Time, m_Value, m_InTangent, m_OutTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; tangentMode = 0;
		}
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
		public int tangentMode { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				// Kept ordered by time (a stable sort), as Unity keeps them.
				m_Keys = new List<Keyframe>(System.Linq.Enumerable.OrderBy(value ?? new Keyframe[0], k => k.time));
			}
		}
		public int length => m_Keys.Count;
		public Keyframe this[int index] => m_Keys[index];

		public int AddKey(Keyframe key)
		{
			if (m_Keys.Exists(k => k.time == key.time)) return -1;
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
			m_Keys.Insert(i, key);
			return i;
		}

		/// <summary>Adds a key with a smooth tangent taken from its neighbours.</summary>
		public int AddKey(float time, float value)
		{
			int i = AddKey(new Keyframe(time, value));
			if (i < 0) return i;
			var k = m_Keys[i];
			bool hasPrev = i > 0, hasNext = i < m_Keys.Count - 1;
			float slope = 0f;
			if (hasPrev && hasNext) slope = (m_Keys[i + 1].value - m_Keys[i - 1].value) / (m_Keys[i + 1].time - m_Keys[i - 1].time);
			else if (hasPrev) slope = (value - m_Keys[i - 1].value) / (time - m_Keys[i - 1].time);
			else if (hasNext) slope = (m_Keys[i + 1].value - value) / (m_Keys[i + 1].time - time);
			k.inTangent = k.outTangent = slope;
			m_Keys[i] = k;
			return i;
		}

		public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); int i = AddKey(key); return i; }
		public void RemoveKey(int index) => m_Keys.RemoveAt(index);

		/// <summary>
		/// Outside the first and last key the value is always held at the end key's value; this
		/// stub has no preWrapMode or postWrapMode, whereas Unity extrapolates by those wrap modes,
		/// which default to clamping.
		/// </summary>
		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 0;
			while (time >= m_Keys[i + 1].time) i++;
			Keyframe a = m_Keys[i], b = m_Keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			float m0 = a.outTangent * dt, m1 = b.inTangent * dt;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * m0 + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * m1;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
	}
}
