/*
 * Declares a save/load interface and a four-value selection state enum.
 */
using UnityEngine;

public interface ISaveLoad
{
	void Save ();
	void Load ();
}

public enum SelectionState
{
	Normal = 0,
	Unselectable = 1,
	Selectable = 2,
	Selected = 3,
}
