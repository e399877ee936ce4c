using UnityEngine;

/// <summary>
/// Receives the board's events: a move made, the score changed, a block of a type removed.
/// </summary>
public abstract class GameSystemMessage : MonoBehaviour {

	public abstract void MoveBlock();
	public abstract void UpdateScore(int score);
	public abstract void RemoveBlock(int type);
}
