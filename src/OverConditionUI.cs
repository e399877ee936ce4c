/*
 * Watches the scene's game-over condition, enlarging the result window once it is met and writing
 * the remaining moves or the time value into a UI text every frame until then.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverConditionUI : ConditionUI {
	GameOverCondition _overCondition;
	GameOverCondition.OverType type;
	
	public Text _text;
	
	bool fin;
	
	void Awake() {
		_overCondition = (GameOverCondition)FindObjectOfType (typeof(GameOverCondition));
		type = _overCondition.overType ();
		switch (type) {
			case GameOverCondition.OverType.MOVE:
			{
				break;
			}    
		}
	}
	
	void Update () {
		if (!fin) {
			if (_overCondition.isOver ()) {
				Finish ();
				fin = true;
			}
			
			switch (type) {
				case GameOverCondition.OverType.MOVE:
			{
				GameOverCondition_Move con
					= (GameOverCondition_Move)_overCondition;
				_text.text
						= con._move.ToString ();
				break;
			}
			case GameOverCondition.OverType.TIME:
			{
				GameOverCondition_Time con
					= (GameOverCondition_Time)_overCondition;
					_text.text
						= ((int)con._time).ToString ();
				break;
			}
			}
		}
	}
}
