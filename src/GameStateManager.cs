using UnityEngine;

using System.Collections;
using System.Collections.Generic;


/// <summary>
/// This is the game's state machine; it handles managing state and passing data between them.
/// The first step is to draw a diagram of which states should be able to flow to each other.
/// We don't need it to be a super robust state machine yet, so we don't need to implement push/pop states all over the place.
/// </summary>
public class GameStateManager : MonoBehaviour
{
	/// <summary>
	/// This enum defines which states we have.
	/// If a state has two versions (e.g. AnomalyReport_Screen and AnomalyReport_Score), just use two different values here!  No need to be generic.
	/// </summary>
	public enum StateType
	{	
		Main,
		Gameplay,
	}

    /// <summary>
    /// Used to load prefabs.
    /// </summary>
    private const string StatePrefabsDirectory = "Prefabs/_GameStates/";

    /// <summary>
    /// Set in Awake; InitializeInstance creates the object only when no instance exists.
    /// </summary>
    public static GameStateManager Instance { get; private set; }

	/// <summary>
	/// This public accessor allows us to access the current state globally; change this value via SwitchState.
	/// </summary>
	public GameState CurrentState { get; private set; }
	public StateType CurrentStateType { get; private set; }

    /// <summary>
    /// True for the whole unload/load coroutine; SwitchState calls made meanwhile are dropped, not
    /// queued.
    /// </summary>
    private bool _transitioning = false;

    /// <summary>
    /// Stores the states we switch between.
    /// </summary>
    private Dictionary<StateType, GameState> _gameStates = new Dictionary<StateType, GameState>();

    /// <summary>
    /// AddComponent runs Awake immediately, so Instance is set when this returns.
    /// </summary>
    public static void InitializeInstance()
    {
        if (Instance == null)
        {
            GameObject go = new GameObject("GameStateManager");
            go.AddComponent<GameStateManager>();
        }
    }

    private void Awake()
    {
		Instance = this;
		
		DontDestroyOnLoad (gameObject);

        // Add our states as children.
        foreach (StateType state in System.Enum.GetValues(typeof(StateType)))
        {
            // Load prefab from resources; at this point all the other managers have been instantiated.
            string path = string.Format("{0}GameState_{1}", StatePrefabsDirectory, state.ToString());
            // A missing prefab leaves that state out, and SwitchState then ignores it.
            GameObject prefab = Resources.Load<GameObject>(path);
            if (prefab != null)
            {
                // Instantiate into the game world.
                GameObject go = Core.Utils.AddChild(gameObject, prefab);
                go.name = state.ToString(); // remove "(clone)" suffix
                // Every state starts inactive; only the one being switched to is activated.
                go.SetActive(false);
                _gameStates[state] = go.GetComponent<GameState>();
            }
        }
    }

    /// <summary>
    /// Transitions to the given state by calling Unload and Load on the respective states.
    /// </summary>
    /// <param name="stateType">State type to transition to.</param>
    public void SwitchState(StateType stateType, object initData = null)
    {
        // CurrentStateType defaults to Main before any switch, so the null check is what lets the
        // first switch go to Main; switching to the active state is ignored.
        if ((CurrentState == null) || (CurrentStateType != stateType))
        {
            if (_gameStates.ContainsKey(stateType) && !_transitioning)
            {
                Report ("SwitchState: {0}", stateType);
                StartCoroutine(DoSwitchStates(stateType, initData));
            }
        }
    }

    /// <summary>
    /// Unloads the current state and loads the next one.
    /// </summary>
    /// <returns>The state coroutine.</returns>
    /// <param name="stateType">State.</param>
    /// <param name="initData">Init data.</param>
    private IEnumerator DoSwitchStates(StateType stateType, object initData)
    {
        _transitioning = true;

        // Pop previous state.
        if (CurrentState != null)
        {
            Report("Popping Current State: {0}", CurrentStateType);
            // The outgoing state is deactivated only after Unload finishes, since deactivating
            // stops its coroutines.
            yield return CurrentState.StartCoroutine(CurrentState.Unload());

            CurrentState.gameObject.SetActive(false);
        }

        // Push next state.
        GameState nextState = _gameStates[stateType];
        // Activated before Load because a coroutine cannot start on an inactive object.
        nextState.gameObject.SetActive(true);
        Report("Pushing Next State: {0}", stateType);
        yield return nextState.StartCoroutine(nextState.Load(initData));

        // Updated only after Load completes; until then it still points at the old, now inactive,
        // state.
        CurrentState = nextState;
        CurrentStateType = stateType;

        _transitioning = false;
        Report("Finished Switching States");
    }
    
    private static void Report(string message, params object[] args)
    {
        Core.Debug.Log("[GameStateManager] " + message, args);
    }
}
