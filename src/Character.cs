/*
 * Animates a character made of child GameObjects by driving the NGUI tweens on its limbs, mouth
 * and eyes and by toggling paired face objects for expressions. Awake caches those tweens and
 * saves the starting leg and arm transforms, and the public methods then set each tween's range,
 * curve and duration and enable it to run, wave, hail, talk or blink. ResetToPosition stops the
 * limb tweens and restores the saved poses. ChangeSpeed stretches the limb, mouth and blink tween
 * durations over time for slow motion. Disappear fades the body out while the prop is shown and
 * repositioned.
 */
using UnityEngine;
using System.Collections;

public class Character : MonoBehaviour {

    [SerializeField]
    private GameObject Body;

    [SerializeField]
    private GameObject RightArm;

    [SerializeField]
    private GameObject LeftArm;

    [SerializeField]
    private GameObject RightLeg;

    [SerializeField]
    private GameObject LeftLeg;

    [SerializeField]
    private GameObject EyebrowEvil;

    [SerializeField]
    private GameObject EyebrowSad;

    [SerializeField]
    private GameObject MouthTalking;

    [SerializeField]
    private GameObject MouthClosed;

    [SerializeField]
    private GameObject EyesOpen;

    [SerializeField]
    private GameObject EyesClosed;

	public GameObject Prop;
	public TweenRotation RightArmTweenRot{get;set;}
	public TweenRotation LeftArmTweenRot{get;set;}
	public TweenRotation RightLegTweenRot{get;set;}
	public TweenRotation LeftLegTweenRot{get;set;}

	public TweenPosition RightLegTweenPos{get;set;}
	public TweenPosition LeftLegTweenPos{get;set;}

	public TweenScale OpenMouthTweenSca{get;set;}
	public TweenScale BlinkEyesTweenSca{get;set;}
	private Vector3 RLegPos, LLegPos;
	private Vector3 PropSavedPos;
	
	private Quaternion RLegRot, LLegRot, RArmRot, LArmRot;
	
	/// <summary>
	/// Base durations in seconds. ChangeSpeed scales these base values rather than the current
	/// ones, so switching slow motion off returns every tween exactly to them.
	/// </summary>
	private float LegDuration = 0.62f;
	private float HailDuration = 0.5f;
	private float WavingArmsDuration = 0.4f;
	private float TalkingMouthDuration = 2.6f;
	
	private TweenPosition dropTween;
	
	/// <summary>
	/// Normal blink duration, read from the eye tween's inspector value in InitCAC, since no
	/// constant is kept for it.
	/// </summary>
	private float BlinkDuration;

	private UISprite[] AllSprites;

	public UISprite BodySprite{get;set;}
	
	bool firstime = true;

    private void Awake()
    {
        InitCAC();
    }
	
	/// <summary>
	/// Must run before any public method, because every tween property is null until it does. Each
	/// limb needs its tweens, the mouth and open eyes need a TweenScale, and Prop needs a
	/// TweenPosition, or GetComponent returns null and later calls throw.
	/// </summary>
	private void InitCAC(){
		
		// Only active children are found, so a sprite under an object that is inactive at Awake is
		// never tinted by TintCharacter.
		AllSprites = GetComponentsInChildren<UISprite>();
		
		SaveInitialPosition();

        RightArmTweenRot = RightArm.GetComponent<TweenRotation>();
        LeftArmTweenRot = LeftArm.GetComponent<TweenRotation>();
        // Starts the left arm 0.4 × 0.3 = 0.12 s after the right one, so the arms move out of
        // phase.
        LeftArmTweenRot.delay = WavingArmsDuration * 0.3f;

        RightLegTweenRot = RightLeg.GetComponent<TweenRotation>();
        // Delays the right leg by 0.62 × 0.5 = 0.31 s, half a stride, so the legs alternate.
        RightLegTweenRot.delay = LegDuration * 0.5f;
        LeftLegTweenRot = LeftLeg.GetComponent<TweenRotation>();

        RightLegTweenPos = RightLeg.GetComponent<TweenPosition>();
        RightLegTweenPos.delay = LegDuration * 0.5f;
        LeftLegTweenPos = LeftLeg.GetComponent<TweenPosition>();

        OpenMouthTweenSca = MouthTalking.GetComponent<TweenScale>();
        OpenMouthTweenSca.duration = TalkingMouthDuration;

        BlinkEyesTweenSca = EyesOpen.GetComponent<TweenScale>();
        BlinkDuration = BlinkEyesTweenSca.duration;

        dropTween = Prop.GetComponent<TweenPosition>();
        PropSavedPos = Prop.transform.localPosition;

        BodySprite = Body.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// Positions are saved as local values but rotations as world values, and ResetToPosition
	/// restores each in the same space.
	/// </summary>
	private void SaveInitialPosition(){
		RLegPos = RightLeg.transform.localPosition;
		LLegPos = LeftLeg.transform.localPosition;
		
		RLegRot = RightLeg.transform.rotation;
		LLegRot = LeftLeg.transform.rotation;
		RArmRot = RightArm.transform.rotation;
		LArmRot = LeftArm.transform.rotation;
	}
	
	
	public void OpenMouth(bool open){
		
		MouthTalking.SetActive(open);
		MouthClosed.SetActive(!open);
	}
	
	public void OpenEyes(bool open){
		
		EyesOpen.SetActive(open);
		EyesClosed.SetActive(!open);
	}
	
	public void SwitchEyeBrows(bool evil){
		
		EyebrowEvil.SetActive(evil);
		EyebrowSad.SetActive(!evil);
	}

	/// <summary>
	/// Clears the prop's rotation and raises its rest position to y = 35 when it sits lower, for
	/// example (10, 20, 5) becomes (10, 35, 0). A higher prop is left where it is. Disappear calls
	/// this by name, so renaming it breaks that call.
	/// </summary>
	private void MoveProp(){
		Prop.transform.eulerAngles = Vector3.zero;

		if(PropSavedPos.y < 35){
			PropSavedPos = new Vector3(PropSavedPos.x, 35, 0);
			Prop.transform.localPosition = PropSavedPos;
		}

	}
	
	/// <summary>
	/// t grows by deltaTime / 0.3, so alpha eases from 1 to 0 over about 0.3 s.
	/// </summary>
	private IEnumerator FadeBody(){
		
		float seconds = 0.3f;
		float t = 0;
		while(t <= 1){
			t += Time.deltaTime / seconds;
			BodySprite.alpha = Mathfx.Sinerp(1,0,t);
			yield return null;
		}
	}
	
	public void WaveRightArm(){
		RightArmTweenRot.from = new Vector3(0, 0, -160);
		RightArmTweenRot.to = new Vector3(0, 0, -120);
		RightArmTweenRot.animationCurve = AnimationCurvesList.Instance.ArmWaving;
		RightArmTweenRot.duration = WavingArmsDuration;
		RightArmTweenRot.enabled = true;
		
	}

    /// <summary>
    /// Mirrors WaveRightArm on the other side (120° to 160°). The delay is either 0 or the 0.12 s
    /// phase offset.
    /// </summary>
    public void WaveLeftArm(bool withDelay)
    {
        LeftArmTweenRot.from = new Vector3(0, 0, 120);
        LeftArmTweenRot.to = new Vector3(0, 0, 160);
        LeftArmTweenRot.animationCurve = AnimationCurvesList.Instance.ArmWaving;
        LeftArmTweenRot.duration = WavingArmsDuration;

        LeftArmTweenRot.enabled = true;

        if(withDelay == false)
        LeftArmTweenRot.delay = 0f;
        else
        LeftArmTweenRot.delay = WavingArmsDuration * 0.3f;
    }
	
	/// <summary>
	/// Slides the prop from y = 0 up to its saved rest position, which MoveProp may already have
	/// raised to y = 35.
	/// </summary>
	public void DropProp(){
		
		Vector3 fromPos = new Vector3(PropSavedPos.x, 0, 0);
		dropTween.from = fromPos;
		dropTween.to = PropSavedPos;
		dropTween.enabled = true;
	}
	
	/// <summary>
	/// Sets both face pairs at once: an open mouth with evil brows, or a closed mouth with sad
	/// brows. The eyes are opened either way.
	/// </summary>
	public void GetMad(bool getmad){
		OpenMouth(getmad);
		OpenEyes(true);
		SwitchEyeBrows(getmad);
	}

	/// <summary>
	/// The fade starts and the prop appears at once, and MoveProp runs 0.2 s later while the body
	/// is still fading.
	/// </summary>
	public void Disappear(){
		StartCoroutine(FadeBody());
		Invoke("MoveProp", 0.2f);
        Prop.SetActive(true);
    }
	
	public void StopTalking(){
		StopTalking(true);
	}
	
	/// <summary>
	/// Passing true freezes the mouth at scale one with sad brows and open eyes. Passing false
	/// restarts the mouth tween with evil brows and closed eyes.
	/// </summary>
	public void StopTalking(bool stop){
		
		MouthTalking.GetComponent<TweenScale>().enabled = !stop;
		if(stop)
		MouthTalking.transform.localScale = Vector3.one;
		
		
		SwitchEyeBrows(!stop);
		OpenEyes(stop);
		
	}

    /// <summary>
    /// The evil flag picks the whole look. StopTalking(!evil) runs last, so an evil run ends with
    /// the mouth tween on, eyes closed and evil brows. A non-evil run hides the prop through its
    /// alpha, waves the arms, and ends with the mouth still and the eyes open.
    /// </summary>
    public void RunLikeCrazy(bool evil)
    {
        BodySprite.alpha = 1;
        OpenMouth(true);
        SwitchEyeBrows(evil);

        StartCoroutine(Run());

        if (!evil)
        {
            Prop.GetComponent<UISprite>().alpha = 0;
            WaveArms();
        }
        SwitchEyeBrows(evil);

        StopTalking(!evil);

    }
	
	public void WaveArms(){
		WaveRightArm();
        WaveLeftArm(true);
	}
	
	/// <summary>
	/// Lowers the left arm from 140° to 120° on the Hail curve. The right arm swings between -10°
	/// and -30° only when running.
	/// </summary>
	public void Hail(bool running){
		LeftArmTweenRot.from = new Vector3(0, 0, 140);
		LeftArmTweenRot.to = new Vector3(0, 0, 120);
		LeftArmTweenRot.duration = HailDuration;
		LeftArmTweenRot.animationCurve = AnimationCurvesList.Instance.Hail;
		LeftArmTweenRot.enabled = true;
		
		if(running){
			RightArmTweenRot.from = new Vector3(0, 0, -10);
			RightArmTweenRot.to = new Vector3(0, 0, -30);
			RightArmTweenRot.animationCurve = AnimationCurvesList.Instance.ArmWaving;
			RightArmTweenRot.duration = WavingArmsDuration;
			RightArmTweenRot.enabled = true;
		}
	}
	
	public void StopArms(){
		LeftArmTweenRot.enabled = false;
		RightArmTweenRot.enabled = false;
		
	}
	
	private void StopLegs(){
		
		RightLegTweenPos.enabled = false;
		RightLegTweenRot.enabled = false;
		LeftLegTweenPos.enabled = false;
		LeftLegTweenRot.enabled = false;
	}
	
	/// <summary>
	/// Sets up all four leg tweens and ends at yield break without waiting a frame. Ranges are
	/// taken from the legs' current positions, with diffPos = 5: the right leg goes from -5 to +40
	/// on x and the left from -40 to +5, rotating -20° to 20°. Calling ResetToPosition first keeps
	/// repeated runs from drifting.
	/// </summary>
	IEnumerator Run(){
		
		Vector3 diffPos = Vector3.right * 5;
		Vector3 legRotation = Vector3.forward * 20;
		
		//Rleg
		Vector3 originalPos = RightLeg.transform.localPosition;
		RightLegTweenPos.from = originalPos - diffPos;	
		RightLegTweenPos.to = originalPos + (diffPos*8);
		RightLegTweenPos.animationCurve = AnimationCurvesList.Instance.LegMovement;
		RightLegTweenPos.duration = LegDuration;
		RightLegTweenPos.enabled = true;
		
		RightLegTweenRot.from = -legRotation;
		RightLegTweenRot.to = legRotation;
		RightLegTweenRot.animationCurve = AnimationCurvesList.Instance.LegMovement;
		RightLegTweenRot.duration = LegDuration;
		RightLegTweenRot.enabled = true;
		
		
		if(firstime){
			firstime = false;
		}
	
		//Lleg
		originalPos = LeftLeg.transform.localPosition;
		
		LeftLegTweenPos.from = originalPos - (diffPos*8);
		
		LeftLegTweenPos.to = originalPos + diffPos;
		LeftLegTweenPos.animationCurve = AnimationCurvesList.Instance.LegMovement;
		LeftLegTweenPos.duration = LegDuration;
		LeftLegTweenPos.enabled = true;
		
		LeftLegTweenRot.from = -legRotation;
		LeftLegTweenRot.to = legRotation;
		LeftLegTweenRot.animationCurve = AnimationCurvesList.Instance.LegMovement;
		LeftLegTweenRot.duration = LegDuration;
		LeftLegTweenRot.enabled = true;
		
		yield break;
	}

    public void ChangeSpeed(bool slowmo, bool doplerfx, float seconds) {
		StartCoroutine(ChangeSpeedCoroutine(slowmo, doplerfx, seconds));
	}
	
	/// <summary>
	/// The multiplier is 50 for slow motion and 1 otherwise, so in slow motion a leg stride grows
	/// from 0.62 s to 31 s. Durations ease from their current values to these targets along the
	/// chosen curve over the given seconds. All four leg tweens start from the right leg's position
	/// tween, and both arms start from the left arm's rotation tween.
	/// </summary>
	IEnumerator ChangeSpeedCoroutine(bool slowmo, bool doplerfx, float seconds)
    {
		float durationMultiplier = 50;
		if(!slowmo)
		durationMultiplier = 1;
		
		AnimationCurve curve = AnimationCurvesList.Instance.DoplerFX;
		if(!doplerfx)
           curve = AnimationCurvesList.Instance.Sinerp;
        
		float initLeg = RightLegTweenPos.duration;
		float finalLeg = LegDuration * durationMultiplier;
		
		float initArm = LeftArmTweenRot.duration;
		float finalArm = WavingArmsDuration * durationMultiplier;
		
		float initMouth = OpenMouthTweenSca.duration;
		float finalMouth = TalkingMouthDuration * durationMultiplier;
		
		float initBlink = BlinkEyesTweenSca.duration;
		float finalBlink = BlinkDuration * durationMultiplier;
		
		float t = 0f;
		while(t <= 1){
			t += Time.deltaTime / seconds;
			
			float val = curve.Evaluate(t);
			
			RightLegTweenPos.duration = Mathf.Lerp(initLeg, finalLeg, val);
			RightLegTweenRot.duration = Mathf.Lerp(initLeg, finalLeg, val);
			LeftLegTweenPos.duration = Mathf.Lerp(initLeg, finalLeg, val);
			LeftLegTweenRot.duration = Mathf.Lerp(initLeg, finalLeg, val);
			LeftArmTweenRot.duration = Mathf.Lerp(initArm, finalArm, val);
			RightArmTweenRot.duration = Mathf.Lerp(initArm, finalArm, val);
			OpenMouthTweenSca.duration = Mathf.Lerp(initMouth, finalMouth, val);
			BlinkEyesTweenSca.duration = Mathf.Lerp(initBlink, finalBlink, val);
			
			yield return null;
		}
		
	}
	
	/// <summary>
	/// The new scale holds until the mouth tween rewrites it or StopTalking(true) resets it to one.
	/// </summary>
	public void EnlargeMouth(){
		MouthTalking.transform.localScale = new Vector3(1.3f,1.2f,1);
	}
	
	/// <summary>
	/// The tweens are stopped first so they do not overwrite the restored transforms on the next
	/// frame.
	/// </summary>
	public void ResetToPosition(){
		
		StopArms();
		StopLegs();
		
		RightLeg.transform.localPosition = RLegPos;
		LeftLeg.transform.localPosition = LLegPos;
		RightLeg.transform.rotation = RLegRot;
		LeftLeg.transform.rotation = LLegRot;
		RightArm.transform.rotation = RArmRot;
		LeftArm.transform.rotation = LArmRot;
	}
	
	/// <summary>
	/// A coroutine, so callers must start it. Every cached sprite blends from the first sprite's
	/// colour, which needs at least one sprite. With seconds = 0, t starts at 1, so the curve's end
	/// is applied in a single frame.
	/// </summary>
	public IEnumerator TintCharacter(Color color, float seconds, AnimationCurve curve){
		
		float t = 0;
		
		Color initColor = AllSprites[0].color;
		
		if(seconds == 0){
			t = 1;
			seconds = 1;
		}
		
		while(t <= 1){
			t += Time.deltaTime / seconds;
			for(int i = 0; i<AllSprites.Length; i++)
				AllSprites[i].color = Color.Lerp(initColor, color, curve.Evaluate(t));
			
			yield return null;
		}
		
	}
	
	
}
