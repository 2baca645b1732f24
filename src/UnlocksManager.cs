using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The ids of the unlocked characters, kept in PlayerPrefs as one comma-separated string.
/// "random" always counts as unlocked, and is counted in totalUnlocks.
/// </summary>
public class UnlocksManager : ISaveLoad {
	const string UnlocksKey = "Unlocks";
	const string RandomID = "random";
	
	private CharacterDB _characterDB;
	private List<string> _unlocks = new List<string>();
	
	public UnlocksManager(CharacterDB characterDB) {
		_characterDB = characterDB;
		_unlocks.Add(RandomID);
	}
	
	public int totalUnlocks {
		get { return _unlocks.Count; }
	}
	
	public bool IsUnlocked(string id) {
		return _unlocks.Contains(id);
	}
	
	public void AddUnlock(string id) {
		if (string.IsNullOrEmpty(id) || _unlocks.Contains(id))
			return;
		
		_unlocks.Add(id);
		Save();
	}
	
	/// <summary>
	/// A random locked character, never "random". When none is locked: any character but
	/// "random" if fallBackToAny, else null.
	/// </summary>
	public string GetRandomLockedCharacter(bool fallBackToAny) {
		List<string> locked = new List<string>();
		List<string> all = new List<string>();
		
		CharacterData[] characters = _characterDB.GetAllCharacters();
		for (int i = 0; i < characters.Length; i++) {
			string id = characters[i].ID;
			if (id == RandomID)
				continue;
			
			all.Add(id);
			if (!IsUnlocked(id))
				locked.Add(id);
		}
		
		if (locked.Count > 0)
			return locked[Random.Range(0, locked.Count)];
		
		if (fallBackToAny && all.Count > 0)
			return all[Random.Range(0, all.Count)];
		
		return null;
	}
	
	/// <summary>
	/// True when every character of the table is unlocked.
	/// </summary>
	public bool IsCharactersCompleted() {
		CharacterData[] characters = _characterDB.GetAllCharacters();
		for (int i = 0; i < characters.Length; i++) {
			if (!IsUnlocked(characters[i].ID))
				return false;
		}
		return true;
	}
	
	public void Load() {
		_unlocks.Clear();
		_unlocks.Add(RandomID);
		
		string saved = PlayerPrefs.GetString(UnlocksKey, "");
		string[] ids = saved.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < ids.Length; i++) {
			if (!_unlocks.Contains(ids[i]))
				_unlocks.Add(ids[i]);
		}
	}
	
	public void Save() {
		PlayerPrefs.SetString(UnlocksKey, string.Join(",", _unlocks.ToArray()));
		PlayerPrefs.Save();
	}
}
