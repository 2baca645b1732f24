/*
 * Base for game modes: InitGame stores the manager, and subclasses start, end and supply card
 * values.
 */
using UnityEngine;

public abstract class GameMode : MonoBehaviour {
    protected GameManager GameManager { get; private set; }

    public virtual void InitGame(GameManager gameManager) {
        GameManager = gameManager;
    }
	
    public abstract void StartGame();
    public abstract bool IsGameOver();
    public abstract int GetCardValue();
}
