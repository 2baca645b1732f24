/*
 * Turns a press-and-hold on an NGUI sprite into repeated left or right steps on a CharacterPopup.
 * The first step fires at once. After a 0.2 s delay, repeats begin 0.1 s apart, and the gap
 * shrinks by 0.005 s per step down to 0.01 s. Releasing restores the colour and resets the timing.
 */
using UnityEngine ;

public class ScrollButton : MonoBehaviour {
	
	[SerializeField]
	private bool RightButton ;
	
	[SerializeField]
	private CharacterPopup CacPopup ;
	
	private UISprite ButtonSprite ;
	
	private bool buttonDown ;
	private bool firstClick ;
	

	private float holdDownDelay = .2f ;
	private float holdDownInterval = .1f ;
	private float holdDownIntervalMinimum = .01f ;
	private float holdDownIntervalAcceleration = -.005f ;

	private float holdDownDelayTarget;
	private float holdDownIntervalTarget;
	private float _holdDownInterval;
	
	private Color onColor = Color.white ;
	private Color offColor = Color.gray ;
	
	void Awake() {
		ButtonSprite = GetComponent<UISprite>() ;
	}
	
	/// <summary>
	/// NGUI calls this on press and release. On release the sprite is only recoloured if it still
	/// shows the pressed colour.
	/// </summary>
	void OnPress(bool isPressed) {
		if(isPressed == true) {
			buttonDown = true;
			ButtonSprite.color = offColor ;
		} else {
			buttonDown = false ;
			if(ButtonSprite.color == offColor) {
				ButtonSprite.color = onColor ;
			}
		}
	}
	
	void Update()
	{
		if (buttonDown)
		{
			if (!firstClick)
			{
				firstClick = true;
				// The first step fires immediately; repeats are blocked until the initial delay
				// has passed.
				holdDownDelayTarget = Time.time + holdDownDelay;
				ButtonPressed();
			}
			else if(!wait())
			{
				// Each repeat schedules the next one using the current, shrinking interval.
				holdDownIntervalTarget = Time.time + _holdDownInterval;
				ButtonPressed();
				UpdateAcceleration();
			}
		}
		else
		{
			firstClick = false;
			// While the button is up, the interval is reset to 0.1 s every frame, so each new hold
			// starts slow.
			ResetAcceleration();
		}
	}
	
	private void ButtonPressed()
	{
		if(RightButton) {
			CacPopup.OnRightClicked() ;
		} else {
			CacPopup.OnLeftClicked() ;
		}
	}

	private bool wait()
	{
		// Both the initial delay and the current repeat interval must have passed.
		if (Time.time < holdDownDelayTarget || Time.time < holdDownIntervalTarget)
			return true;
		return false;
	}

	private void UpdateAcceleration()
	{
		// Steps down by 0.005 s while more than one step remains above 0.01 s, then snaps to
		// exactly 0.01 s.
		if (_holdDownInterval > holdDownIntervalMinimum - holdDownIntervalAcceleration)
		{
			_holdDownInterval += holdDownIntervalAcceleration;
		}
		else
		{
			_holdDownInterval = holdDownIntervalMinimum;
		}
	}
	private void ResetAcceleration()
	{
		_holdDownInterval = holdDownInterval;
	}
	
}
