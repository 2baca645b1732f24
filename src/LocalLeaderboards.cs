/*
 * Fills a four-row leaderboard panel when it starts. DisplayLeaderboard asks Prime31Manager to add
 * the local player to its list. If that list holds only one entry, the rows come from a
 * comma-separated text asset in Resources, with the local player added and sorted by score. A
 * four-row window is then chosen around the player. Rows are written into child labels named Slot0
 * to Slot3. In that single-entry case a sign-in label text is also set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Core;

public class LocalLeaderboards : MonoBehaviour {
    const string DataPath = "Data/FakeLeaderboardDB";

    void Start () {
        DisplayLeaderboard();
        
    }

    List<PlayerStats> FakeLeaderboardList(){

		List<PlayerStats> fakeStatsList = new List<PlayerStats>();

		var textAsset = Resources.Load<TextAsset>(DataPath);

		if (textAsset != null){

			using (System.IO.StringReader reader = new System.IO.StringReader(textAsset.text)){
				string line;
				string[] lineSplit;
				char[] spliton = {','};
				// The first line of the asset is a header row and is skipped.
				reader.ReadLine();
	
				while ((line = reader.ReadLine()) != null){
					lineSplit = line.Split(spliton, System.StringSplitOptions.RemoveEmptyEntries);

					// Each data line must be "score,name" with an integer score, or int.Parse
					// throws. Empty fields are removed, so an empty score shifts the name into
					// position 0.
					fakeStatsList.Add(new PlayerStats(int.Parse(lineSplit[0]),lineSplit[1]));

				}
			}
		}

        return fakeStatsList;

    }

    void DisplayLeaderboard() {
        bool NoleaderboardMode = false;
        Prime31Manager.Instance.UpdatePlayerListWithLocalPlayer();
		List<PlayerStats> playerStats = Prime31Manager.Instance.playersStats;
        
        
        int startpos = 0;
        
        
        if (playerStats.Count == 1) {
            NoleaderboardMode = true;
            PlayerStats you = playerStats[0];
            playerStats = FakeLeaderboardList();
            playerStats.Add(you);
            playerStats = playerStats.OrderByDescending(o=>o.playerScore).ToList();
			int yourIdx = playerStats.FindIndex(s => s == you);

            // Example with 20 entries: a player at index 10 gives startpos 9 (ranks 10 to 13).
            // Index 1 gives 0. Index 18 gives 16 (ranks 17 to 20).
            if (yourIdx < 3) startpos = 0;
            else if (yourIdx > playerStats.Count - 3) startpos = playerStats.Count - 4;
            else startpos = yourIdx -1;
            
        }
		
        for (int i = startpos; i < startpos+4; i++) {
			
		// Row labels are found by position within the window, so slot 0 always shows rank
		// startpos+1.
		UILabel lblName = Utils.FindComponentUnder<UILabel>(this.gameObject, "Slot"+ ( i - startpos ) +"Name");
        UILabel lblRank = Utils.FindComponentUnder<UILabel>(this.gameObject, "Slot"+ ( i - startpos  ) +"Rank");
        UILabel lblScore = Utils.FindComponentUnder<UILabel>(this.gameObject, "Slot" + ( i - startpos  ) +"Score");
			
        lblName.text = playerStats[i].playerName; 
        lblRank.text = (i+1).ToString();
        lblScore.text = playerStats[i].playerScore.ToString("#,##0");
			
			// Only a row whose name is exactly "YOU" is tinted red.
			if (playerStats[i].playerName == "YOU" && playerStats.Count > 1){
        		lblName.color = ColorList.Instance.ColorBucket[(int)ColorList.Colors.Red];
				lblScore.color = lblName.color;
			}
			
			// The loop stops after the last entry, so a list shorter than four fills only the
			// first rows.
			if (i+1 >= playerStats.Count) break;
        }
        
        if (NoleaderboardMode) {
        UILabel lblSignIn = Utils.FindComponentUnder<UILabel>(this.gameObject, "SignInLabel");
        if ( ! Prime31Manager.Instance.IsLeaderboardAvailable() ) {        
            lblSignIn.text = "SIGN IN TO GOOGLE PLAY";
        } else {
            lblSignIn.text = "INVITE FRIENDS ON GOOGLE PLAY";
        }
        }
    }
}
