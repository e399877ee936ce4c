using UnityEngine;

public class GameOverCondition_Time : GameOverCondition {

	public float _time;

	void Update() {
		_time -= Time.deltaTime;
	}

	public override bool isOver() {
		return _time <= 0;
	}

	public override OverType overType() {
		return OverType.TIME;
	}
}
