namespace Mathfxx {
	
	/// <summary>
	/// How steep an ease is: a sine quarter wave, or t raised to the powers 2 to 5.
	/// </summary>
	public enum EasingType {
		Sine,
		Quadratic,
		Cubic,
		Quartic,
		Quintic
	}
	
	/// <summary>
	/// Easing of a 0..1 progress. t is clamped to 0..1; every ease gives 0 at 0 and 1 at 1.
	/// </summary>
	public static class Easing {
		
		/// <summary>
		/// Starts slow and speeds up.
		/// </summary>
		public static float EaseIn(float t, EasingType type) {
			t = Clamp01(t);
			if (type == EasingType.Sine)
				return 1f - (float)System.Math.Cos(t * System.Math.PI / 2);
			return Power(t, type);
		}
		
		/// <summary>
		/// Starts fast and slows down: the mirror of EaseIn.
		/// </summary>
		public static float EaseOut(float t, EasingType type) {
			t = Clamp01(t);
			if (type == EasingType.Sine)
				return (float)System.Math.Sin(t * System.Math.PI / 2);
			return 1f - Power(1f - t, type);
		}
		
		/// <summary>
		/// EaseIn over the first half, EaseOut over the second.
		/// </summary>
		public static float EaseInOut(float t, EasingType type) {
			t = Clamp01(t);
			if (t < 0.5f)
				return EaseIn(t * 2, type) / 2;
			return 0.5f + EaseOut(t * 2 - 1, type) / 2;
		}
		
		// Quadratic is t^2, up to Quintic t^5.
		private static float Power(float t, EasingType type) {
			int power = (int)type + 1;
			float result = 1f;
			for (int i = 0; i < power; i++) {
				result *= t;
			}
			return result;
		}
		
		private static float Clamp01(float t) {
			if (t < 0f)
				return 0f;
			if (t > 1f)
				return 1f;
			return t;
		}
	}
}
