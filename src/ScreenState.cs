/*
 * Holds a global CurrentScreen value that other scripts read, starting at Main in Awake.
 */
using UnityEngine;

public class ScreenState : MonoBehaviour {
	public static ScreenState Instance {get; private set;}
	
	public enum CurrentScreen {
		Main,
		Settings,
		Store, 
		Characters,
		Results,
		Pause
	}
	
	public CurrentScreen CurrentScreenState;
	
	void Awake() {
		Instance = this;
		CurrentScreenState = CurrentScreen.Main;
	}
}
