using UnityEngine;

/// <summary>
/// Shared animation curves, reached through Instance. The scene sets the curves.
/// </summary>
public class AnimationCurvesList : MonoBehaviour {
	public static AnimationCurvesList Instance { get; private set; }
	
	void Awake() {
		Instance = this;
	}
	
	public AnimationCurve ArmWaving;
	public AnimationCurve Coserp;
	public AnimationCurve Coserpier;
	public AnimationCurve DoplerFX;
	public AnimationCurve Drop;
	public AnimationCurve FlyingCollectionFXPos;
	public AnimationCurve Hail;
	public AnimationCurve LegMovement;
	public AnimationCurve Sinerp;
	public AnimationCurve SquishyScale;
	public AnimationCurve VertMovement;
	
}
