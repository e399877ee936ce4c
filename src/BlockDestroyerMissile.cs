/*
 * Moves a missile toward a target block by 10% of the gap each frame, then destroys the block and
 * itself on arrival.
 */
using UnityEngine;

public class BlockDestroyerMissile : MonoBehaviour {
	public GameSystem _system;
	Blocks _target;

	public void Init(GameSystem sys, Blocks block) {
		_system = sys;
		_target = block;
	}

	void Update () {
		Vector3 tpos;
		try {
			int x = (int)_target._posInBoard.x;
			int y = (int)_target._posInBoard.y;
			// The board is indexed [row, column]; a mismatch means the target has left its cell,
			// so the missile is discarded.
			if(_system._boards[y, x] != _target) {
				Destroy(gameObject);
				return;
			}
			tpos = _target.transform.localPosition;
		} 
		catch(System.Exception ex) {
			print (ex);
			Destroy(gameObject);
			return;
		}
		float xlen = (transform.localPosition.x-tpos.x)*0.1f;
		float ylen = (transform.localPosition.y-tpos.y)*0.1f;
		transform.localPosition = new Vector3(transform.localPosition.x-xlen,
		                                      transform.localPosition.y-ylen);
		// A step under 0.005 means the remaining gap is under 0.05 on both axes.
		if (System.Math.Abs (xlen)<0.005&&System.Math.Abs (ylen)<0.005)
		{
			_system.DestroyBlock (_target);
			Destroy(gameObject);
		}
	}
}
