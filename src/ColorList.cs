using UnityEngine;

/// <summary>
/// Shared colour tables, reached through Instance. Which index means what is decided by the
/// callers.
/// </summary>
public class ColorList : MonoBehaviour {
	public static ColorList Instance { get; private set; }
	
	/// <summary>
	/// Names of the ColorBucket entries; the value of each is its index.
	/// </summary>
	public enum Colors {
		Red,
		Green,
		DarkGray,
		LightGray,
		YellowLight
	}
	
	void Awake() {
		Instance = this;
	}
	
	public Color[] TargetColorsLight;
	public Color[] TargetColorsDarker;
	public Color[] TargetColorsSmoke;
	public Color[] BackdropColor;
	public Color[] ColorBucket;
	
}
