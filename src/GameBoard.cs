/*
 * Builds the square board: Awake applies inspector overrides to the static grid size and selection
 * cap and derives the tile spacing, then SetupBoard creates a centred Grid and gives each tile a
 * new card initialised with that tile's value.
 */
using UnityEngine;

public class GameBoard : MonoBehaviour
{
	private Grid _grid;

	public static int GridSize = 3;
	public static int tileGap;

	public int _GridSize; // <3 do nothing
	public int _SelectionCap;
	
	private void Awake()
	{
		if(_GridSize > 2)
			GridSize = _GridSize;
		// Zero keeps SelectionManager's own cap.
		if(_SelectionCap != 0)
			SelectionManager.SelectionCap = _SelectionCap;
		
		// Integer division: GridSize 3 gives 202, GridSize 4 gives 151.
		tileGap = 606 / GridSize;
	}
	
	public void SetupBoard()
	{
		GameObject g = new GameObject("Grid");
		g.transform.parent = transform;
		g.transform.localScale = Vector3.one;
		
		_grid = g.AddComponent<Grid>();
		_grid.Init(GridSize, GridSize, tileGap, tileGap);

		// Shifts by half the grid's span to centre it: GridSize 3 with gap 202 gives (-202, -202).
		_grid.transform.localPosition = new Vector3(-tileGap * ((GridSize-1f) / 2f), -tileGap * ((GridSize-1f) / 2f), 0);
		
		GameObject CardPrefab = Resources.Load<GameObject>("Prefabs/Card");

		for(int i = 0; i < _grid.Tiles.Length; i++)
		{
			GameObject card = (GameObject)Instantiate(CardPrefab);
			card.name = CardPrefab.name;
			
			Card cardController = card.GetComponent<Card>();
			cardController.Init(_grid.Tiles[i].CardValue);
			_grid.Tiles[i].SetCard(cardController);
		}
	}
}
