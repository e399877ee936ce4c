using UnityEngine;

/// <summary>
/// Base for lose rules. Subclasses report whether the game is over and which kind of rule
/// applies.
/// </summary>
public abstract class GameOverCondition : MonoBehaviour {

	public enum OverType {
		MOVE = 0,
		TIME,
	};

	public GameSystem _system;

	public abstract bool isOver();
	public abstract OverType overType();
}
