/*
 * Lays out a horizontal carousel of character items around three pivot positions and drives the
 * shared name, info, lock and button widgets for whichever item is selected. Init reads the pivot
 * positions from named children, creates one item per data entry, places the items instantly and
 * fills the collected and total labels. After that, each selection change goes through
 * UpdateItemsSlots. It moves every item, tweened when speed is above zero, and then refreshes the
 * lock icons, label colors, pedestal tint and buttons from the selected item. Index 0 gets a fixed
 * info text in place of the unlock state.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterScrollPanel : MonoBehaviour
{
	/// <summary>
	/// The prefab must carry a CharacterSelectItem component, because AddItem calls GetComponent
	/// and then Init on the new instance.
	/// </summary>
	public GameObject CharacterItemPrefab;
	/// <summary>
	/// Horizontal distance between neighbouring unselected items beyond the two side pivots.
	/// </summary>
	public float Spacing = 70f;

	[SerializeField]
	private UILabel[] CollectedTotalLabel;
	[SerializeField]
	private UILabel TotalLabel;
	[SerializeField]
	private UILabel CacNameLabel;
	[SerializeField]
	private UILabel InfoLabel;

	[SerializeField]
	private GameObject padlock;
	[SerializeField]
	private GameObject checkmark;
	[SerializeField]
	private GameObject pedestal;
	[SerializeField]
	private GameObject selectButton;
	[SerializeField]
	private GameObject buyButton;
	

	/// <summary>
	/// Items are kept in data order, so a list index is the same selectedIndex used by every other
	/// method here.
	/// </summary>
	private List<CharacterSelectItem> _items = new List<CharacterSelectItem>();

	/// <summary>
	/// A pivot whose named child is not found keeps the zero position.
	/// </summary>
	private Vector3 _selectedPivotPos = Vector3.zero,
					_leftPivotPos = Vector3.zero,
					_rightPivotPos = Vector3.zero;

    /// <summary>
    /// Items are appended to _items, and the list is not cleared first. selectedIndex should be a
    /// valid item index, because UpdateItemLockability reads _items at that index without a range
    /// check.
    /// </summary>
    public void Init(CharacterData[] data, int selectedIndex) {

		GameObject selectedPivot = Core.Utils.FindObject(gameObject, "SelectedPivot");
		if(selectedPivot != null) { _selectedPivotPos = selectedPivot.transform.localPosition; }

		GameObject leftPivot = Core.Utils.FindObject(gameObject, "LeftPivot");
		if(leftPivot != null) { _leftPivotPos = leftPivot.transform.localPosition; }

		GameObject rightPivot = Core.Utils.FindObject(gameObject, "RightPivot");
		if(rightPivot != null) { _rightPivotPos = rightPivot.transform.localPosition; }

		GameObject container = Core.Utils.FindObject(gameObject, "CharacterItemsContainer");
		if(container != null) {

			for (int i = 0; i < data.Length; i++)
			{
				AddItem(data[i], container);
			}
		}

		// A speed of 0 snaps the items into place instead of tweening them.
		UpdateItemsSlots(selectedIndex, 0f);
		UpdateTotalCollectedLabels();
	}

	/// <summary>
	/// Positions are updated before the lock display. An out-of-range index leaves the items where
	/// they are, but UpdateItemLockability still indexes _items directly.
	/// </summary>
	public void UpdateItemsSlots(int selectedIndex, float speed)
	{
		AnimateItems(selectedIndex, speed);
		UpdateItemLockability(selectedIndex);
	}

	public CharacterSelectItem GetItem(int index)
	{
		if(IsInRange(index))
			return _items[index];

		return null;
	}

	public bool IsInRange(int index)
	{
		return index >= 0 && index < _items.Count;
	}

	/// <summary>
	/// Unlike GetItem, this has no range check, so an out-of-range index throws
	/// ArgumentOutOfRangeException instead of returning null.
	/// </summary>
	public string GetIdBySelectedIndex(int index)
	{
		return _items[index].Data.ID;
	}

	public int NumItems
	{
		get { return _items.Count; }
	}

	private void UpdateTotalCollectedLabels()
	{
        // Both counts are reduced by one before display. For example, 10 characters and 4 unlocks
        // show "3" and "/9".
        int totalNumCharacters = GameHub.Instance.CharacterDB.GetAllCharacters().Length - 1;
        int totalNumUnlocks = GameHub.Instance.UnlocksManager.totalUnlocks - 1;
		for(int i = 0; i < CollectedTotalLabel.Length; i++)
		{
			CollectedTotalLabel[i].text = totalNumUnlocks.ToString();
		}
		TotalLabel.text = "/" + totalNumCharacters.ToString();
	}

	private void UpdatePedestalColor(bool isunlocked,float seconds)
	{
		// Unlocked items get LightGray and locked ones get DarkGray, tweened over the given
		// seconds.
		Color color = isunlocked ? ColorList.Instance.ColorBucket[(int)ColorList.Colors.LightGray] : ColorList.Instance.ColorBucket[(int)ColorList.Colors.DarkGray]; 
		TweenColor.Begin(pedestal,seconds,color);
	}

	private void AnimateItems(int selectedIndex, float speed) {

		if(IsInRange(selectedIndex)) {

			for(int i = 0; i < _items.Count; i++) {
				AnimateItem(_items[i], i, selectedIndex, speed);
			}
		}
	}

	private void AddItem(CharacterData data, GameObject container) {

		GameObject instance = NGUITools.AddChild(container, CharacterItemPrefab);
		CharacterSelectItem item = instance.GetComponent<CharacterSelectItem>();
		item.Init(data);
		_items.Add(item);
	}

	/// <summary>
	/// Each item is placed relative to the selected index. With Spacing 70 and selected index 2,
	/// index 3 sits on the right pivot and index 5 at right pivot x + (5-2-1)*70 = +140. Index 1
	/// sits on the left pivot and index 0 at left pivot x + (0-2+1)*70 = -70.
	/// </summary>
	private void AnimateItem(CharacterSelectItem item, int index, int selectedIndex, float speed) {

		if(item != null) {

			Vector3 pos;

			// right
			if(index > selectedIndex) {
				pos = _rightPivotPos;
				pos.x += (index - selectedIndex - 1) * Spacing;

                item.SetFocus(false, speed);
			}
			// left
			else if(index < selectedIndex) {
				pos = _leftPivotPos;
				pos.x += (index - selectedIndex + 1) * Spacing;

                item.SetFocus(false, speed);
			}
			// centre
			else {
				pos = _selectedPivotPos;

                item.SetFocus(true, speed);

				// The shared name label is set only by the item that lands in the centre.
				CacNameLabel.text = item.Data.FriendlyName.ToUpper();
			}

			// A positive speed tweens the item along the Sinerp curve; zero or less sets the
			// position directly.
			if(speed > 0f) {
				TweenPosition tween = TweenPosition.Begin(item.gameObject, speed, pos);
				tween.animationCurve = AnimationCurvesList.Instance.Sinerp;
			}
			else {
				item.transform.localPosition = pos;
			}
		}
	}

	private void UpdateItemLockability(int index)
	{
		// Both icons are hidden first so that at most one of them shows for the current state.
		checkmark.SetActive(false);
		padlock.SetActive(false);
		
		bool isUnlocked = GameHub.Instance.UnlocksManager.IsUnlocked(_items[index].Data.ID);
		
		// Index 0 shows neither icon and does not touch effectColor, so the label keeps its
		// previous effect color. The pedestal and buttons still follow isUnlocked.
		if(index == 0)
		{
			InfoLabel.text = "ARRANGED MARRIAGE";
			InfoLabel.color = new Color(1,1,1,0.3f);
			CacNameLabel.color = Color.white;
			CacNameLabel.alpha = 1;
		}
		else if(isUnlocked)
		{
			checkmark.SetActive(true);
			InfoLabel.color = ColorList.Instance.ColorBucket[(int)ColorList.Colors.Green];
			InfoLabel.text = "UNLOCKED";
			CacNameLabel.color = Color.white;
			CacNameLabel.alpha = 1;
			CacNameLabel.effectColor = ColorList.Instance.ColorBucket[(int)ColorList.Colors.DarkGray];
		}
		else
		{
			padlock.SetActive(true);
			InfoLabel.color = ColorList.Instance.ColorBucket[(int)ColorList.Colors.Red];
			InfoLabel.text = "LOCKED";
			CacNameLabel.color = ColorList.Instance.ColorBucket[(int)ColorList.Colors.LightGray];
			CacNameLabel.alpha = 0.6f;
			CacNameLabel.effectColor = ColorList.Instance.ColorBucket[(int)ColorList.Colors.DarkGray];
		}

		// The pedestal always fades over a fixed 0.15 seconds, whatever the carousel speed is.
		UpdatePedestalColor(isUnlocked,0.15f);
		UpdateButtons(isUnlocked);
	}

	private void UpdateButtons(bool isUnlocked)
	{
		selectButton.SetActive(isUnlocked);
		buyButton.SetActive(!isUnlocked);
	}

}
