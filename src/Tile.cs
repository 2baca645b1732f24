/*
 * Board cell that registers with the selection manager on Start and deregisters when destroyed.
 * Init places it on a grid within its parent. SetCard parents a card under it and keeps the card's
 * collider object for hover checks. SetState forwards a change to the card only when the state
 * actually differs.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
    public Card Card { get; private set; }
  
    public int Width { get; private set; }
	public int Height { get; private set; }
 
	public bool HasBeenMatched;
    public bool Activated;
	
    public int CardValue;
    public int PositionInGrid;
    public int Row, Column;
	
	public SelectionState State;
    private GameObject _colliderObject;

    private void Awake() {
        // Starting as Normal means an early SetState(Normal) triggers no card callback.
        State = SelectionState.Normal;
    }

    private void Start() {
        SelectionManager.RegisterTile(this);
    }

    private void OnDestroy() {
        SelectionManager.DeregisterTile(this);
    }

    public void Init(Grid grid, int row, int column, int width, int height, int cardValue, int gridPosition) {
        Row = row;
        Column = column;

		Width = width;
		Height = height;

        CardValue = cardValue;
        PositionInGrid = gridPosition;
        Activated = true;
		
        // Row 2, column 3 with 100-by-100 tiles lands at local (300, 200).
        transform.localPosition = new Vector3(width * column, row * height);
    }
	
	public void SetCard(Card card) {
		Card = card;
		
		card.transform.parent = transform;
		card.transform.localScale = Vector3.one;
		// World position is set after parenting so the card sits exactly on the tile.
		card.transform.position = transform.position;
        
        if (card.MainCollider != null) {
            _colliderObject = card.MainCollider.gameObject;
        }
    }

    public void SetState(SelectionState state) {
		// UpdateSelectableTiles sets every tile on each change, so this check keeps unchanged
		// tiles from repeating their card callbacks.
		if(State != state) {
            switch(state) {
                case SelectionState.Normal:
                    OnReturnedToNormal();
                    break;

                case SelectionState.Selected:
                    OnSelected();
                    break;

                case SelectionState.Selectable:
                    OnBecameSelectable();
                    break;

                case SelectionState.Unselectable:
                    OnBecameUnselectable();
                    break;
            }

            // The new state is stored only after the card callback runs.
            this.State = state;
        }
	}

    private void OnReturnedToNormal() {
        if (Card != null)
            Card.OnReturnedToNormal();
    }

    private void OnSelected() {
        if (Card != null)
            Card.OnSelected();
    }

    private void OnBecameSelectable() {
        if (Card != null)
            Card.OnBecameSelectable();
    }

    private void OnBecameUnselectable() {
        if ( Card != null)
            Card.OnBecameUnselectable();
    }

    Rect CalculateScreenRect() {
		// Calculate size of one tile from the gap between tiles
		int tileScreenSize = (int)(GameBoard.tileGap * 0.9f);		
		
		return new Rect(
            Screen.width/2 - GameBoard.tileGap * ((GameBoard.GridSize-1f)/2f) - tileScreenSize/2 + gameObject.transform.localPosition.x,
            Screen.height/2 - GameBoard.tileGap * ((GameBoard.GridSize-1f)/2f) - tileScreenSize/2 + gameObject.transform.localPosition.y + Grid.GridOffset,
            tileScreenSize,
            tileScreenSize
		);
	}
	
	public bool IsHoveredOver() {
       // Hover is true when NGUI's currently hovered object is the card's collider object stored
       // by SetCard.
       return UICamera.hoveredObject == _colliderObject;
	}

    public bool IsSelected() {
        return State == SelectionState.Selected;
    }

    public bool IsSelectable() {
        return State == SelectionState.Selectable;
    }

    public bool IsUnselectable() {
        return State == SelectionState.Unselectable;
    }
}
