// Stand-in for the Unity engine (UnityEngine): Time, advanced by a fixed step (Engine.Step) per frame.
using System;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, unscaledD, levelStart;
		static float dt, scale = 1f;
		static int frames;

		public static float deltaTime { get { return dt; } }
		/// <summary>
		/// Equal to deltaTime with no smoothing over frames, unlike Unity; fixedTime likewise just
		/// mirrors time.
		/// </summary>
		public static float smoothDeltaTime { get { return dt; } }
		public static float unscaledDeltaTime { get { return frames > 0 ? Engine.Step : 0f; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float time { get { return (float)timeD; } }
		public static float fixedTime { get { return (float)timeD; } }
		public static float unscaledTime { get { return (float)unscaledD; } }
		public static float realtimeSinceStartup { get { return (float)unscaledD; } }
		public static float timeSinceLevelLoad { get { return (float)(timeD - levelStart); } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

		internal static void Advance()
		{
			frames++;
			dt = Engine.Step * scale;
			timeD += dt;
			unscaledD += Engine.Step;
		}
		internal static void Reset() { timeD = unscaledD = levelStart = 0; dt = 0f; scale = 1f; frames = 0; fixedDeltaTime = 0.02f; }
	}
}
