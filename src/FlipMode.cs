/*
 * Runs a 60-second timed mode that draws card values from 0 to 3. The clock is static, so every
 * instance shares it. The countdown drains only while selection is unblocked, the game has started
 * and no drag is in progress, and it swaps the TimerFiller sprite between its on and off textures
 * as it resumes and pauses.
 */
using System.Collections;
using UnityEngine;

public class FlipMode : GameMode {
    public int LastValue { get; private set; }
    public int Multiplier { get; private set; }
    public static float TimeRemaining { get; private set; }

    private bool TimerTextureOnStage;

    public FlipMode() {
    }

    public override void StartGame() {
        LastValue = 0;
        Multiplier = 1;
        TimeRemaining = 60f;
    }

    public override bool IsGameOver() {
        return TimeRemaining <= 0f;
    }

    public override int GetCardValue() {
        return Random.Range(0,4);
    }

    IEnumerator DoCountdown() {
        while (TimeRemaining > 0f) {
            // The sprite is found by name on every pass, so an object named TimerFiller with a
            // UISprite must exist while the clock runs.
            UISprite TimerFiller = GameObject.Find("TimerFiller").GetComponent<UISprite>();

            yield return null;

            // if the selection is blocked or the game hasn't even started
            // pause the countdown
            if (!SelectionManager.Instance.SelectionIsBlocked && GameManager.GameHasStarted && !SelectionManager.Instance.Selecting) {
                TimeRemaining -= Time.deltaTime;
                TimeRemaining = Mathf.Max(TimeRemaining, 0f);
                
                // The flag keeps the sprite name from being reassigned on every frame, so the
                // texture changes only when pausing or resuming.
                if (!TimerTextureOnStage) {
                    TimerFiller.spriteName = "TimerFiller";
                    TimerTextureOnStage     = true;
                }
            } else {
                if (TimerTextureOnStage) {
                    TimerFiller.spriteName = "TimerFillerOff";
                    TimerTextureOnStage     = false;
                }
            }
        }
    }
}
