/// <summary>
/// One row of the character table. PartnersID names the character that runs with this one.
/// </summary>
public class CharacterData {
	public string ID;
	public string FriendlyName;
	public string MainPrefab;
	public string itunesID;
	public string PartnersID;
	public bool IsMale;
}
