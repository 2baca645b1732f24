using UnityEngine;

// Script to generate the game board background

public class Grid : MonoBehaviour {
	// Moves the table downwards to fit the new moveslabel
	public static int GridOffset = -254;

	/// <summary>
	/// Tiles are stored row-major, so a tile sits at index r * columns + c; with 6 columns, row 2
	/// column 3 sits at index 15.
	/// </summary>
	public void Init(int rows, int columns, int tileWidth, int tileHeight) {
		Tiles = new Tile[rows * columns];

		for (int r = 0; r < rows; r++) {
			for (int c = 0; c < columns; c++) {
				// generate tiles
					GameObject tileObj = new GameObject(string.Format("Tile_{0}_{1}", r, c));
				tileObj.transform.parent = transform;
				tileObj.transform.localScale = Vector3.one;

				Tile tile = tileObj.AddComponent<Tile>();
				// Each tile gets a random card value from 0 to 3, because the upper bound of 4 is
				// excluded.
				tile.Init(this, r, c, tileWidth, tileHeight, Random.Range(0, 4), r * columns + c);
			
				Tiles[r * columns + c] = tile;
			}
		}
	}

	public Tile[] Tiles { get; private set; }
}
