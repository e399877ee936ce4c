using UnityEngine;

/// <summary>
/// Cleared once every block type in _types has been removed _count times; _types lists the
/// game's block prefabs in the game's order, so a type is an index into both arrays.
/// </summary>
public class GameClearCondition_Blocks : GameClearCondition {

	public GameObject[] _types;
	public int[] _count;

	// Sent by GameMessage.RemoveBlock.
	public void RemoveBlockType(int type) {
		if (_count[type] > 0) {
			_count[type]--;
		}
	}

	public override bool isClear() {
		foreach (int count in _count) {
			if (count > 0) {
				return false;
			}
		}
		return true;
	}

	public override ClearType clearType() {
		return ClearType.REMOVEBLOCKS;
	}
}
