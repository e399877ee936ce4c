using UnityEngine;

/// <summary>
/// A plain block of the board. _type is the index of its prefab in GameSystem._blockPrefabs.
/// </summary>
public class Blocks : MonoBehaviour {

	public enum CREATETYPE {
		NONE = 0,
		NORMAL,
	};

	public enum USETYPE {
		NONE = 0,
		NORMAL,
	};

	public Vector2 _posInBoard;
	public GameSystem _system;
	public USETYPE _useType;
	public bool _canMove;
	public int _type;

	public virtual void init(GameSystem sys) {
		_system = sys;
		_useType = USETYPE.NORMAL;
		_canMove = true;
	}

	// Whether the board makes new copies of this block when it refills.
	public virtual CREATETYPE CreateType() {
		return CREATETYPE.NORMAL;
	}

	public virtual void nearBlockDestroyed() {
	}

	void OnMouseDown() {
		_system.SelectBlock(this);
	}
}
