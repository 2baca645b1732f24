// The first-commit components that no scene holds, each run on an object of its own.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void EquipItemsEquipsKnownIdsInTheirLevelRangeWarnsOfUnknownOnesAndLeaves()
	{
		Runtime.Reset(640, 1136, 5);
		// Two items: a Sword allowed levels 3 to 7 and a Shield fixed at level 10; id 99 below has
		// no entry.
		new GameObject("Database").AddComponent<InvDatabase>().items = new List<InvBaseItem> {
			new InvBaseItem { id = 1, name = "Sword", minItemLevel = 3, maxItemLevel = 7 },
			new InvBaseItem { id = 2, name = "Shield", minItemLevel = 10, maxItemLevel = 10 } };
		GameObject hero = new GameObject("Hero");
		hero.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 99 };
		// One frame is expected to equip the known ids onto an InvEquipment, log a warning for 99
		// and leave the hero without EquipItems.
		Runtime.Step();

		InvGameItem[] worn = hero.GetComponent<InvEquipment>().equippedItems.ToArray();
		Assert.Equal(new[] { 1, 2 }, worn.Select(i => i.baseItemID));
		Assert.InRange(worn[0].itemLevel, 3, 7);
		// The Shield's level range holds one value, so its level can only be 10.
		Assert.Equal(10, worn[1].itemLevel);
		Assert.All(worn, i => Assert.InRange((int)i.quality, 0, 11));
		Assert.Contains("Warning: Can't resolve the item ID of 99", Runtime.Log);
		Assert.Null(hero.GetComponent<EquipItems>());
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void UIViewportFollowsBothCornersAndStaysWithoutOne()
	{
		Runtime.Reset(640, 1136, 5);
		Camera source = new GameObject("UICamera").AddComponent<Camera>();
		GameObject panel = new GameObject("Panel");
		panel.transform.position = new Vector3(0.25f, 0.25f, 0f);
		panel.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		Transform tl = new GameObject("TopLeft").transform, br = new GameObject("BottomRight").transform;
		tl.parent = br.parent = panel.transform;
		tl.localPosition = new Vector3(-1.5f, 0.5f, 0f);  // world (-0.5, 0.5)
		br.localPosition = new Vector3(0.5f, -1f, 0f);    // world (0.5, -0.25)
		GameObject view = new GameObject("Viewport");
		Camera cam = view.AddComponent<Camera>();
		UIViewport viewport = view.AddComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = tl;
		viewport.bottomRight = br;
		viewport.fullSize = 2f;
		Runtime.Step();

		// Size 1 on 640x1136: a world unit is 568 pixels from the centre (320, 568): tl (36, 852), br (604, 426).
		Rect r = cam.rect;
		// Worked from the corners: x is 36/640, y is measured from the bottom edge as 426/1136,
		// width is 604 - 36 = 568 pixels and height is 852 - 426 = 426 pixels.
		Assert.Equal(36f / 640, r.x, 1e-4f);
		Assert.Equal(426f / 1136, r.y, 1e-4f);
		Assert.Equal(568f / 640, r.width, 1e-4f);
		Assert.Equal(426f / 1136, r.height, 1e-4f);
		// The size scales fullSize by the viewport's share of the screen height: 2 × 426 / 1136.
		Assert.Equal(2f * 426 / 1136, cam.orthographicSize, 1e-4f);

		// With one corner gone, the camera is expected to keep its last rect and size even though
		// the other corner moved.
		viewport.topLeft = null;
		br.localPosition = Vector3.zero;
		Runtime.Step();
		Assert.True(r == cam.rect);
		Assert.Equal(2f * 426 / 1136, cam.orthographicSize, 1e-4f);
		Assert.Empty(Runtime.Errors);
	}

	[Fact]
	public void RandomNamesGivesEveryLabelTheSameName()
	{
		Runtime.Reset(640, 1136, 5);
		GameObject board = new GameObject("Board");
		// The three labels start as '?', so any change made by RandomNames shows.
		UILabel[] labels = Enumerable.Range(0, 3).Select(i => Blanks.Label(board, "Name" + i, "?")).ToArray();
		string[] names = { "Ann", "Bob", "Cy", "Dee" };
		RandomNames random = board.AddComponent<RandomNames>();
		Blanks.Set(random, "Labels", labels);
		Blanks.Set(random, "RandomNamesArray", names);
		Runtime.Step();

		// One name from the four is picked and written to every label.
		Assert.Contains(labels[0].text, names);
		Assert.All(labels, l => Assert.Equal(labels[0].text, l.text));
		Assert.Empty(Runtime.Errors);
	}
}
