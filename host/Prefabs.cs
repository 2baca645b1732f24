// The prefabs the game loads by path, built from blank placeholders: the card, a character per row of the
// character table and the two game states. The popups are in Popups.cs.
using UnityEngine;

static class Prefabs
{
	/// <summary>
	/// Each row of the character table gets its own path, Prefabs/CACs/ followed by the row's
	/// MainPrefab, so the table is loaded here to register them.
	/// </summary>
	public static void Register()
	{
		Runtime.RegisterPrefab("Prefabs/Card", Card);
		CharacterDB characters = new CharacterDB();
		characters.Load();
		foreach (CharacterData character in characters.GetAllCharacters())
		{
			// The name is copied before the loop moves on, so each factory builds with its own
			// row's prefab name.
			string prefab = character.MainPrefab;
			Runtime.RegisterPrefab("Prefabs/CACs/" + prefab, () => Character(prefab));
		}
		Runtime.RegisterPrefab("Prefabs/_GameStates/GameState_Main", () => Blanks.Add<MainState>(Blanks.Child(null, "GameState_Main")).gameObject);
		Runtime.RegisterPrefab("Prefabs/_GameStates/GameState_Gameplay", () => Blanks.Add<GameplayState>(Blanks.Child(null, "GameState_Gameplay")).gameObject);
	}

	static GameObject Card()
	{
		GameObject root = Blanks.Child(null, "Card");
		Card card = root.AddComponent<Card>();
		GameObject scaler = Blanks.Child(root, "Scaler");
		Blanks.Set(card, "Scaler", scaler.transform);
		card.TileAlpha = Blanks.Add<UISprite>(scaler, "TileAlpha");
		Blanks.Set(card, "CardSymbol", Blanks.Add<UISprite>(card.TileAlpha.gameObject, "CardSymbol"));
		Blanks.Set(card, "TileColors", new Color[] {
			new Color(0.98f, 0.78f, 0.25f), new Color(0.80f, 0.82f, 0.86f), new Color(0.35f, 0.75f, 0.95f), new Color(0.95f, 0.45f, 0.70f) });
		Blanks.Fill(card);
		// The glow and the super power highlight start hidden. Both are reached through the card,
		// so this comes after Blanks.Fill.
		card.ExplodingGlow.SetActive(false);
		Blanks.Get<UISprite>(card, "SuperPowerHighlight").gameObject.SetActive(false);
		return root;
	}

	/// <summary>A character: body, limbs with their walking tweens, face parts and a prop.</summary>
	static GameObject Character(string prefabName)
	{
		GameObject root = Blanks.Child(null, prefabName);
		Character cac = root.AddComponent<Character>();
		Blanks.Set(cac, "Body", Blanks.Add<UISprite>(root, "Body").gameObject);
		foreach (string limb in new[] { "RightArm", "LeftArm", "RightLeg", "LeftLeg" })
		{
			GameObject go = Blanks.Add<UISprite>(root, limb).gameObject;
			// Every limb gets a rotation tween, and only RightLeg and LeftLeg also get a position
			// tween.
			Loop(go.AddComponent<TweenRotation>());
			if (limb.EndsWith("Leg"))
				Loop(go.AddComponent<TweenPosition>());
			Blanks.Set(cac, limb, go);
		}
		foreach (string part in new[] { "MouthTalking", "EyesOpen" })
		{
			GameObject go = Blanks.Add<UISprite>(root, part).gameObject;
			// The blink squashes the part to a fifth of its height and back again.
			TweenScale blink = go.AddComponent<TweenScale>();
			blink.from = Vector3.one;
			blink.to = new Vector3(1f, 0.2f, 1f);
			Loop(blink);
			Blanks.Set(cac, part, go);
		}
		GameObject prop = Blanks.Add<UISprite>(root, "Prop", false).gameObject;
		// The prop's position tween starts off, like the looping tweens.
		prop.AddComponent<TweenPosition>().enabled = false;
		cac.Prop = prop;
		Blanks.Fill(cac);
		return root;
	}

	/// <summary>
	/// With the ping-pong style the tween runs back and forth without end. It is left disabled, so
	/// nothing moves until some other code enables it.
	/// </summary>
	static void Loop(UITweener tween)
	{
		tween.style = UITweener.Style.PingPong;
		tween.enabled = false;
	}
}
