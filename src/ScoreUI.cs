/*
 * Receives game system messages but ignores moves, removed blocks and scores.
 */
using UnityEngine;

public class ScoreUI : GameSystemMessage {

	void Awake()
	{
	}

	public override void MoveBlock() {
	}
	
	public override void RemoveBlock(int type) {
	}

	public override void UpdateScore(int score) {
	}
}
