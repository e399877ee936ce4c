using UnityEngine;

public class GameOverCondition_Move : GameOverCondition {

	public int _move;

	public override bool isOver() {
		return _move <= 0;
	}

	public override OverType overType() {
		return OverType.MOVE;
	}
}
