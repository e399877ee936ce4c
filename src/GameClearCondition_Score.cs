/*
 * Win condition met when the current score strictly exceeds _targetScore, for example 301 against
 * 300.
 */
using UnityEngine;

public class GameClearCondition_Score : GameClearCondition {

	public int _targetScore;
	
	public override bool isClear() {
		if (_system.nowScore () > _targetScore)
		{
			return true;
		}
		return false;
	}

	public override ClearType clearType() {
		return ClearType.SCORE;
	}
}
