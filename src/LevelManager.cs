/*
 * Holds the level table and runs the cycle from starting a level to completing it. Level is the
 * serializable record for one entry, with target, move count, titles and an NPC prefab.
 * LevelManager registers itself as Instance. StartTheGameTarget sets up the current level: it
 * unblocks selection, starts a suggestion, sets moves and boosts, and initialises the target
 * panel. Finishlevel is a timed coroutine of sounds and transitions. It advances CurrentLevel,
 * waits for waitforlevelanimations to be cleared elsewhere, updates BadLuckIntensifier and sets up
 * the next level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core;

[System.Serializable]
	public class Level {
		[Range(1, 800)]public int Target;
        [Range(1, 20)]public int Moves;
		public string LevelTitle;
		public string LevelSubTitle;
		public GameObject NPCprefab;
	}

	public class LevelManager : MonoBehaviour {
		
        public Level[] LevelsArray;
        public TargetPanel TargetPanel;
        
        [SerializeField]
        GameObject TargetHighlight;
		[HideInInspector]
		public bool LevelCreated;
		int RequirementsAmount;
		[HideInInspector]
		public int CurrentLevel;
		public static LevelManager Instance { get; private set; }
		
		[HideInInspector]
		public bool waitforlevelanimations;
		
		void Awake() {
			Instance = this;
		}

        public void StartTheGameTarget() {
            SetUpNextLevel();
        }

        void SetUpNextLevel(){
			
			SelectionManager.Instance.UnblockSelection();
            
			// The suggestion card animation is started with GameManager's SuggestionDelay each
			// time a level is set up.
			StartCoroutine(GameManager.Instance.CheckForSuggestions().Card.AnimateSuggestCard(GameManager.Instance.SuggestionDelay)); //check and suggest
			
            ScoreBoard.Instance.SetMoves(LevelsArray[CurrentLevel].Moves);
			ScoreBoard.Instance.UpdateBoostsAvaiability();
            
            InitPanels();
        }
		

		
		void InitPanels() {
            
            // Invoke finds the method by its string name, so renaming FadeTargetHighlightIn
            // silently stops the highlight from appearing.
            Invoke("FadeTargetHighlightIn", 1.5f);

			StartCoroutine(TargetPanel.InitTarget(LevelsArray[CurrentLevel].Target));
		}

        bool IsGameFinished(){
			if (CurrentLevel >= LevelsArray.Length)
                return true;
            return false;
        }

	    public IEnumerator Finishlevel() {
			
			//If we're on the first playthrough and we're on the tutorial mode 
			if (TutorialScreen.Instance != null && TutorialScreen.Instance.TutorialOnProgress){
				SelectionManager.Instance.SelectionIsBlocked = false;
				yield break;
			}
			
			StartCoroutine(SoundManager.Instance.FadeMusic(true));
			
			SelectionManager.Instance.SelectionIsBlocked = true;
			TweenAlpha.Begin(TargetHighlight, 0.5f,0);
			
			// This flag is set here but cleared elsewhere. The wait loop near the end holds the
			// next level until that happens.
			waitforlevelanimations = true;
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Woohoo,true,SoundManager.Sources.SFX);
			
			// With no moves left, NextLevel plays at once. Otherwise it plays after the 0.5 s
			// wait, and a further 2 s wait is added later.
			if (ScoreBoard.Instance.MovesLeft == 0){
			SoundManager.Instance.PlaySfx(SoundManager.Clips.NextLevel,false,SoundManager.Sources.SFX);
			}
			
			yield return new WaitForSeconds(0.5f);
			
			if (ScoreBoard.Instance.MovesLeft > 0){
			SoundManager.Instance.PlaySfx(SoundManager.Clips.NextLevel,false,SoundManager.Sources.SFX);
			}
			
			// CurrentLevel stops at the last index, so finishing the final level sets it up again.
			if (CurrentLevel < LevelsArray.Length-1)
				CurrentLevel++;
			
			StartCoroutine(GameManager.Instance.GrayOutTiles(true));
			
			yield return new WaitForSeconds(0.5f);
			
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Complete,false,SoundManager.Sources.SFX);
			StartCoroutine(CharactersManager.Instance.AnimateLevelTransition());	
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(MsgBox.Instance.DisplayLevelCompletedMessage());
			yield return new WaitForSeconds(1f);
			
			if (ScoreBoard.Instance.MovesLeft > 0){
			yield return new WaitForSeconds(2f);
			}
			
			SoundManager.Instance.PlaySfx(SoundManager.Clips.BigWooshReversed,false,SoundManager.Sources.SFX);

			yield return new WaitForSeconds(0.2f);
	
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Steps,false,SoundManager.Sources.SFX);
			
			yield return new WaitForSeconds(0.5f);
			
			SoundManager.Instance.PlaySfx(SoundManager.Clips.Yolo,false,SoundManager.Sources.SFX);
			StartCoroutine(TargetPanel.AnimateTargetOut());
			
			Prime31Manager.Instance.ReportAchievement();
			
			yield return new WaitForSeconds(1.5f);
			while (waitforlevelanimations){
				yield return null;
			}
			
			StartCoroutine(GameManager.Instance.GrayOutTiles(false));
			StartCoroutine(GameManager.Instance.FadeBoardBG(false, 0.5f));
			UpdateBadLuck();
			SetUpNextLevel();
						
 		}//Finshlevel
        
        void FadeTargetHighlightIn() {
            TweenAlpha.Begin(TargetHighlight, 0.5f, 0.3f);
        }
		
		public void UpdateBadLuck(){
			
			// The intensifier doubles per level: level 0 gives 1 and level 3 gives 8.
			GameManager.Instance.BadLuckIntensifier = (int) Mathf.Pow(2,CurrentLevel);
			Core.Debug.Log("BadLuckIntensifier" + GameManager.Instance.BadLuckIntensifier);
		}

		/// <summary>
		/// Starts Finishlevel as a coroutine on this component, so callers only need a plain method
		/// call.
		/// </summary>
		public void _FinishLevel() {
			StartCoroutine(Finishlevel());	    
		}
						
	} //LevelManager
