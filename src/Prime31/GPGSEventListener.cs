/*
 * Listens to Play Game Services events from the Prime31 plugin for as long as the component is
 * enabled. The first successful authentication requests the friends list and the current player's
 * all-time leaderboard score. Later authentications only log. The returned player score goes to
 * CheckForScoreDisparity, and loaded score lists go to LoadFriendScores. The failure events are
 * only logged.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;


namespace Prime31
{
	public class GPGSEventListener : MonoBehaviour
	{
		#region GPGManager Events

        /// <summary>
        /// This flag belongs to each instance and is not reset in OnDisable, so re-enabling does
        /// not repeat the first-login requests.
        /// </summary>
        private bool authenticated;

		void OnEnable()
		{
			// Listen to the events we need
			GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
			GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
			GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
			GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += loadCurrentPlayerLeaderboardScoreSucceededEvent;
			GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent += loadCurrentPlayerLeaderboardScoreFailedEvent;

		}
		
		
		void OnDisable()
		{
			// Remove all event handlers
			GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
			GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
			GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
			GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent -= loadCurrentPlayerLeaderboardScoreSucceededEvent;
			GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent -= loadCurrentPlayerLeaderboardScoreFailedEvent;

		}

		
		void authenticationSucceededEvent( string param )
		{
			Core.Debug.Log( "playerAuthenticatedEvent" );
            
            if (!authenticated)
            {
                authenticated = true;

                Core.Debug.Log("Authenticating GOOGLE STORE....");

                Prime31Manager.Instance.RequestFriendsList();
                PlayGameServices.loadCurrentPlayerLeaderboardScore("YOUR_LEADERBOARD_ID", GPGLeaderboardTimeScope.AllTime, false);
            }
            else
            {
                Core.Debug.Log("Player Already authenticated");
            }
			
		
		}
		
		
		void loadScoresFailedEvent( string leaderboardId, string error )
		{
			Core.Debug.Log( "loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
		}
		
		
		void loadScoresSucceededEvent( List<GPGScore> scores )
		{
			Core.Debug.Log( "loadScoresSucceededEvent" );

            Prime31Manager.Instance.LoadFriendScores(scores);
		}
		
		
		void loadCurrentPlayerLeaderboardScoreSucceededEvent( GPGScore score )
		{
            // The score value is cast to int, which drops any fractional part before the
            // comparison.
            Prime31Manager.Instance.CheckForScoreDisparity((int)score.value);
			Core.Debug.Log( "loadCurrentPlayerLeaderboardScoreSucceededEvent" );
		}
		
		
		void loadCurrentPlayerLeaderboardScoreFailedEvent( string leaderboardId, string error )
		{
			Core.Debug.Log( "loadCurrentPlayerLeaderboardScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
		}

		#endregion
	}
}
