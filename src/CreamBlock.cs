/*
 * An immovable, unusable block that removes itself through the system whenever a neighbouring
 * block is destroyed.
 */
using UnityEngine;

public class CreamBlock : Blocks {
	public override CREATETYPE CreateType() {
		return CREATETYPE.NONE;
	}

	public override void nearBlockDestroyed() {
		_system.DestroyBlock((int)_posInBoard.x, (int)_posInBoard.y);
	}

	public override void init(GameSystem sys) {
		base.init(sys);
		_useType = USETYPE.NONE;
		_canMove = false;
	}

}
