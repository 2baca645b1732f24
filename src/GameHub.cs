using UnityEngine;

/// <summary>
/// The start of the game: the one object of the boot scene. It loads the player's data, creates
/// the managers that live across scenes, then hands over to the Main state.
/// </summary>
public class GameHub : MonoBehaviour {
	public static GameHub Instance { get; private set; }
	
	public UserProfile UserProfile;
	public UnlocksManager UnlocksManager;
	public CharacterDB CharacterDB;
	
	void Awake() {
		Instance = this;
		DontDestroyOnLoad(gameObject);
		
		CharacterDB = new CharacterDB();
		CharacterDB.Load();
		
		UserProfile = new UserProfile();
		UserProfile.Load();
		
		UnlocksManager = new UnlocksManager(CharacterDB);
		UnlocksManager.Load();
		
		// AddComponent runs each manager's Awake at once, so every Instance is set in this order.
		if (SoundManager.Instance == null) {
			new GameObject("SoundManager").AddComponent<SoundManager>();
		}
		
		if (Prime31Manager.Instance == null) {
			new GameObject("Prime31Manager").AddComponent<Prime31Manager>();
		}
		
		// WindowManager looks up its camera in Awake, so the camera is added first.
		if (WindowManager.Instance == null) {
			GameObject windowManager = new GameObject("WindowManager");
			windowManager.AddComponent<Camera>();
			windowManager.AddComponent<WindowManager>();
		}
		
		GameStateManager.InitializeInstance();
	}
	
	void Start() {
		GameStateManager.Instance.SwitchState(GameStateManager.StateType.Main);
	}
	
	/// <summary>
	/// The profile and the unlocks are kept each time a scene has loaded: a game quit before its end,
	/// the tutorial's included, is not counted.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		UserProfile.Save();
		UnlocksManager.Save();
	}
}
