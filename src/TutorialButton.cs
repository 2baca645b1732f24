/*
 * One-shot click catcher: a press sets clicked and hides the object, and re-enabling it clears the
 * flag.
 */
using UnityEngine;

public class TutorialButton : MonoBehaviour {

	public bool clicked;

	void OnEnable()
	{
		clicked = false;
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			clicked = true;
			gameObject.SetActive(false);
		}
	}
}
