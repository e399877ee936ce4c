/*
 * Base win condition: subclasses report whether it is met and which kind it is.
 */
using UnityEngine;

public abstract class GameClearCondition : MonoBehaviour {

	public enum ClearType {
		SCORE = 0,
		REMOVEBLOCKS,
	};
	
	public GameSystem _system;

	public abstract bool isClear();
	public abstract ClearType clearType();
}
