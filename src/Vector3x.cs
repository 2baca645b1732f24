using UnityEngine;

/// <summary>
/// The two ends of a squash and stretch: a wide-flat and a tall-thin scale.
/// </summary>
public static class Vector3x {
	public static readonly Vector3 SquishyX = new Vector3(1.1f, 0.9f, 1f);
	public static readonly Vector3 SquishyY = new Vector3(0.9f, 1.1f, 1f);
}
