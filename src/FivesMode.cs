/*
 * Runs a timed mode in which StartGame resets the last value, the multiplier and a 90-second
 * clock, and IsGameOver becomes true once the clock reaches zero.
 */
using System.Collections;
using UnityEngine;

public class FivesMode : GameMode {
    public int LastValue { get; private set; }
    public int Multiplier { get; private set; }
    public float TimeRemaining { get; private set; }

    public FivesMode() {
    }

    public override void StartGame() {
        LastValue = 0;
        Multiplier = 1;
        TimeRemaining = 90f;
    }

    public override bool IsGameOver() {
        return TimeRemaining <= 0f;
    }

    public override int GetCardValue() {
        // The integer Random.Range excludes its upper bound, so card values run from 1 to 13.
        return Random.Range(1, 14);
    }
    
    // Coroutines

    IEnumerator DoCountdown() {
        while (TimeRemaining > 0f) {
            yield return null;
            // Subtracts each frame's time after yielding and clamps at zero, which ends the loop
            // and makes IsGameOver true.
            TimeRemaining -= Time.deltaTime;
            TimeRemaining = Mathf.Max(TimeRemaining, 0f);
        }
    }
}
