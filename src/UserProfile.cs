/*
 * Holds the player's gold multiplier, play count, best score, gold and chosen character and
 * partner ids. Load reads them from PlayerPrefs and Save writes all six back. AddGold saves at
 * once, but other changes to the fields last only once Save is called.
 */
using UnityEngine;

/// <summary>
/// The player's progress, kept in PlayerPrefs. Character and Partner hold character ids;
/// "random" lets the home screen draw the pair.
/// </summary>
public class UserProfile : ISaveLoad {
	const string GoldMultiplierKey = "GoldMultiplier";
	const string TimesPlayedKey = "TimesPlayed";
	const string HighScoreKey = "HighScore";
	const string GoldKey = "Gold";
	const string CharacterKey = "Character";
	const string PartnerKey = "Partner";
	
	public int GoldMultiplier = 1;
	public int TimesPlayed = 0;
	public int HighScore = 0;
	public int Gold = 0;
	public string Character = "random";
	public string Partner = "random";
	
	public void AddGold(int amount) {
		Gold += amount;
		Save();
	}
	
	public void Load() {
		// A profile that was never saved loads as the field defaults: multiplier 1, zeros, and
		// "random" for both characters.
		GoldMultiplier = PlayerPrefs.GetInt(GoldMultiplierKey, 1);
		TimesPlayed = PlayerPrefs.GetInt(TimesPlayedKey, 0);
		HighScore = PlayerPrefs.GetInt(HighScoreKey, 0);
		Gold = PlayerPrefs.GetInt(GoldKey, 0);
		Character = PlayerPrefs.GetString(CharacterKey, "random");
		Partner = PlayerPrefs.GetString(PartnerKey, "random");
	}
	
	public void Save() {
		PlayerPrefs.SetInt(GoldMultiplierKey, GoldMultiplier);
		PlayerPrefs.SetInt(TimesPlayedKey, TimesPlayed);
		PlayerPrefs.SetInt(HighScoreKey, HighScore);
		PlayerPrefs.SetInt(GoldKey, Gold);
		PlayerPrefs.SetString(CharacterKey, Character);
		PlayerPrefs.SetString(PartnerKey, Partner);
		// This writes the prefs to disk now, instead of leaving it until the app quits.
		PlayerPrefs.Save();
	}
}
