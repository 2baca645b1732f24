using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The character table, read from Resources/Data/CharacterDB: a header line, then one row per
/// character of ID,FriendlyName,MainPrefab,itunesID,PartnersID,IsMale. Row 0 is "random".
/// </summary>
public class CharacterDB {
	const string DataPath = "Data/CharacterDB";
	
	private List<CharacterData> _characters = new List<CharacterData>();
	private Dictionary<string, CharacterData> _charactersByID = new Dictionary<string, CharacterData>();
	
	public void Load() {
		_characters.Clear();
		_charactersByID.Clear();
		
		TextAsset textAsset = Resources.Load<TextAsset>(DataPath);
		if (textAsset == null) {
			Core.Debug.LogWarning("CharacterDB: failed to load " + DataPath);
			return;
		}
		
		using (System.IO.StringReader reader = new System.IO.StringReader(textAsset.text)) {
			string line;
			// Skips the header row.
			reader.ReadLine();
			
			while ((line = reader.ReadLine()) != null) {
				if (line.Trim().Length == 0)
					continue;
				
				string[] lineSplit = line.Split(',');
				if (lineSplit.Length < 6) {
					Core.Debug.LogWarning("CharacterDB: skipped the row \"" + line + "\"");
					continue;
				}
				
				CharacterData data = new CharacterData();
				data.ID = lineSplit[0].Trim();
				data.FriendlyName = lineSplit[1].Trim();
				data.MainPrefab = lineSplit[2].Trim();
				data.itunesID = lineSplit[3].Trim();
				data.PartnersID = lineSplit[4].Trim();
				data.IsMale = lineSplit[5].Trim().ToLower() == "true";
				
				_characters.Add(data);
				_charactersByID[data.ID] = data;
			}
		}
	}
	
	/// <summary>
	/// Null for an unknown id.
	/// </summary>
	public CharacterData GetCharacter(string id) {
		CharacterData data;
		if (id != null && _charactersByID.TryGetValue(id, out data))
			return data;
		return null;
	}
	
	/// <summary>
	/// Every character in file order, "random" first.
	/// </summary>
	public CharacterData[] GetAllCharacters() {
		return _characters.ToArray();
	}
}
