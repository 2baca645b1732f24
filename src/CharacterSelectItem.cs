/*
 * Represents one carousel entry. It spawns the character model from Resources by the data's prefab
 * name, scales itself between 0.5 when unfocused and 1.2 when focused, and shows a checkmark or
 * padlock from the unlock state. Init must run first. It loads the model, applies the unfocused
 * scale without animation, sets the icons and a dark tint for locked characters, and sets a
 * neutral face. After that, CharacterScrollPanel calls SetFocus on every selection change.
 */
using UnityEngine;

public class CharacterSelectItem : MonoBehaviour
{
	private const float UnfocusedScale = 0.5f;
	private const float FocusedScale = 1.2f;

	[SerializeField]
	private UISprite locktoggle;

	[SerializeField]
	private GameObject checkmark;

	[SerializeField]
	private GameObject padlock;

	private CharacterData _data;
	private Character _cac;
	/// <summary>
	/// Starts false, which is why Init has to pass force to apply the initial scale.
	/// </summary>
	private bool _isFocused;

    public CharacterData Data
    {
        get { return _data; }
        set { _data = value; }
    }

	public void Init(CharacterData data) {

		_data = data;
		LoadCharacterPrefab();

        SetFocus(false, 0f, true);
		UpdateLockability();
		InitCacExpressions();
	}

	/// <summary>
	/// The scale and lock-icon change runs only when the focus state changes or force is true. The
	/// pose and mouth updates below run on every call.
	/// </summary>
	public void SetFocus(bool isFocused, float animTime, bool force = false) {

		if(force || isFocused != _isFocused) {

			Vector3 scale = Vector3.one * (isFocused ? FocusedScale : UnfocusedScale);

			if(animTime > 0f) {

				TweenScale tween = TweenScale.Begin(gameObject, animTime, scale);
				tween.animationCurve = AnimationCurvesList.Instance.Sinerp;

				// Focusing hides the lock icon at once and cancels any pending HideLockIcon call.
				// Unfocusing brings the icon back at alpha 1 after 70% of the tween, so an
				// animTime of 0.5 gives 0.35 seconds. Without the cancel, a quick refocus would
				// show the icon again.
				if(isFocused) { CancelInvoke("HideLockIcon"); ToggleLockIcon(0f); }
				else { this.Invoke("HideLockIcon", animTime * 0.7f); }
			}
			else {

				transform.localScale = scale;

				if(isFocused) { ToggleLockIcon(0f); }
				else { ToggleLockIcon(1f); }
			}

			_isFocused = isFocused;
		}

		if(_cac != null) {

			if(isFocused) {
				_cac.WaveLeftArm(false);
			}
			else {
				_cac.ResetToPosition();
			}

			_cac.OpenMouth(isFocused);
		}
	}

	private void UpdateLockability() 
	{
		bool isUnlocked = GameHub.Instance.UnlocksManager.IsUnlocked(_data.ID);
		checkmark.SetActive(isUnlocked);
		padlock.SetActive(!isUnlocked);

		// A locked character is tinted dark gray instantly, with a duration of 0.
		if(_cac != null && !isUnlocked) 
		{
			StartCoroutine(_cac.TintCharacter(ColorList.Instance.ColorBucket[(int)ColorList.Colors.DarkGray], 0f, AnimationCurvesList.Instance.Sinerp));
		}

        // The "random" entry hides both icons whatever its unlock state is.
        if(Data.ID == "random")
        {
            checkmark.SetActive(false);
            padlock.SetActive(false);
        }
	}

	private void InitCacExpressions() 
	{
		if(_cac != null) 
		{
			_cac.OpenEyes(true);
			_cac.SwitchEyeBrows(false);
			_cac.OpenMouth(false);
		}
	}

	private void HideLockIcon() 
	{
		locktoggle.alpha = 1f;
	}

	private void ToggleLockIcon(float alpha) 
	{
		locktoggle.alpha = alpha;
	}

	private void LoadCharacterPrefab() 
	{
		// The model is loaded from "Prefabs/CACs/" plus MainPrefab, then parented under this item
		// at unit scale and the local origin.
		GameObject cachedPrefab = Resources.Load<GameObject>("Prefabs/CACs/" + _data.MainPrefab);
		GameObject instance = (GameObject)Instantiate(cachedPrefab);
		_cac = instance.GetComponent<Character>();
		instance.transform.parent = transform;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = Vector3.zero;
	}

	private void UpdateLockedIcon(bool locked) 
	{
		checkmark.SetActive(!locked);
		padlock.SetActive(locked);
	}

}
