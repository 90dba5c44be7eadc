/*
 * Completes once the player has spun the sphere piece through 720 degrees in total. The "piece
 * added" and "piece rotated" flags are the saved state, and getData and init keep them in that
 * order.
 */
using UnityEngine;

public class SpherePuzzle: PuzzleBase {
    public InteractiveObjectLogic pieceLogic;
    public TouchRotate spherepiece;
	
	private bool pieceAdded = false;
    private bool pieceRotated = false;

    void Start() {
        // If the piece is already marked as added, Start applies it to its interactWith target
        // instead of waiting for the apply event.
        if (pieceAdded) {
            pieceLogic.Apply(pieceLogic.interactWith);
        } else  {
            pieceLogic.OnApply += HandlePieceApply;    
        }
    }
    
    void HandlePieceApply(InteractiveObjectLogic obj) {
        pieceAdded = true;
    }
    
    
    void Update () {
        if (!pieceRotated && spherepiece.reachedAngles >= 720.0f ) {
			// The flag is set first, so the condition short-circuits on later frames and never
			// reads the destroyed piece.
			pieceRotated = true;
			Destroy(spherepiece.gameObject);
			checkComplete();
		}
    }
	public override void init(object data) {
		if(data == null) return;
		bool[] state = (bool[])data;
		pieceAdded = state[0];
		pieceRotated = state[1];

	}
	
	public override object getData() {
		return new bool[] { pieceAdded, pieceRotated };
	}
	
	public override bool IsComplete
	{
		get{
			return pieceRotated;
		}
	}
}
