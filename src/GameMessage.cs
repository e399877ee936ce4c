/*
 * Ignores moves and scores, and forwards each removed block type as a RemoveBlockType message on
 * this object.
 */
using UnityEngine;

public class GameMessage : GameSystemMessage {
	
	public override void MoveBlock() {
	}
	
	public override void UpdateScore(int score) {
	}

	public override void RemoveBlock(int type) {
		SendMessage("RemoveBlockType", type, SendMessageOptions.DontRequireReceiver);
	}
}
