using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match-three board. _boards[y, x] holds the block at localPosition (x, y); the player
/// swaps two side-by-side blocks by clicking one, then the other, and lines of three or more
/// blocks of one type are removed.
/// </summary>
public class GameSystem : MonoBehaviour {

	public GameObject[] _blockPrefabs;
	public GameObject _missilePrefab;
	public int _width;
	public int _height;

	public Blocks[,] _boards;
	Blocks _selected;
	int _score;
	// The prefabs that refill the board: those whose CreateType() isn't NONE.
	List<int> _createTypes;

	void Awake() {
		_createTypes = new List<int>();
		for (int i = 0; i < _blockPrefabs.Length; i++) {
			if (_blockPrefabs[i].GetComponent<Blocks>().CreateType() != Blocks.CREATETYPE.NONE) {
				_createTypes.Add(i);
			}
		}
		_boards = new Blocks[_height, _width];
		for (int y = 0; y < _height; y++) {
			for (int x = 0; x < _width; x++) {
				// No line of three at the start.
				int type;
				do {
					type = Random.Range(0, _blockPrefabs.Length);
				} while (Is(type, x - 1, y) && Is(type, x - 2, y) || Is(type, x, y - 1) && Is(type, x, y - 2));
				CreateBlock(type, x, y);
			}
		}
	}

	// Each frame the blocks above fall into empty cells and new blocks fill the top; lines that
	// this makes are removed and scored too.
	void Update() {
		for (int x = 0; x < _width; x++) {
			int to = 0;
			for (int y = 0; y < _height; y++) {
				Blocks block = _boards[y, x];
				if (block) {
					_boards[y, x] = null;
					Place(block, x, to++);
				}
			}
			for (; to < _height; to++) {
				CreateBlock(_createTypes[Random.Range(0, _createTypes.Count)], x, to);
			}
		}
		int longest;
		foreach (Blocks block in FindLines(out longest)) {
			DestroyBlock(block);
		}
	}

	void CreateBlock(int type, int x, int y) {
		GameObject obj = (GameObject)Instantiate(_blockPrefabs[type]);
		obj.transform.SetParent(transform);
		Blocks block = obj.GetComponent<Blocks>();
		block._type = type;
		Place(block, x, y);
		block.init(this);
	}

	void Place(Blocks block, int x, int y) {
		_boards[y, x] = block;
		block._posInBoard = new Vector2(x, y);
		block.transform.localPosition = new Vector2(x, y);
	}

	// Whether (x, y) holds a block of that type; a block whose use type is NONE never counts.
	bool Is(int type, int x, int y) {
		if (x < 0 || y < 0 || x >= _width || y >= _height || !_boards[y, x]) {
			return false;
		}
		return _boards[y, x]._useType != Blocks.USETYPE.NONE && _boards[y, x]._type == type;
	}

	// Every block in a line of three or more of one type; longest is the longest line's length.
	List<Blocks> FindLines(out int longest) {
		List<Blocks> found = new List<Blocks>();
		longest = 0;
		for (int y = 0; y < _height; y++) {
			for (int x = 0; x < _width; x++) {
				longest = System.Math.Max(longest, Line(found, x, y, 1, 0));
				longest = System.Math.Max(longest, Line(found, x, y, 0, 1));
			}
		}
		return found;
	}

	int Line(List<Blocks> found, int x, int y, int dx, int dy) {
		Blocks start = _boards[y, x];
		int n = 1;
		while (start && Is(start._type, x + n * dx, y + n * dy)) {
			n++;
		}
		if (n < 3) {
			return 0;
		}
		for (int i = 0; i < n; i++) {
			if (!found.Contains(_boards[y + i * dy, x + i * dx])) {
				found.Add(_boards[y + i * dy, x + i * dx]);
			}
		}
		return n;
	}

	public void SelectBlock(Blocks block) {
		if (!block._canMove) {
			return;
		}
		Blocks first = _selected;
		_selected = block;
		if (!first || System.Math.Abs(first._posInBoard.x - block._posInBoard.x)
		    + System.Math.Abs(first._posInBoard.y - block._posInBoard.y) != 1) {
			return;
		}
		_selected = null;
		Swap(first, block);
		int longest;
		List<Blocks> lines = FindLines(out longest);
		if (lines.Count == 0) {
			// No line: the swap is undone and costs nothing.
			Swap(first, block);
			return;
		}
		GameOverCondition_Move move
			= (GameOverCondition_Move)FindObjectOfType(typeof(GameOverCondition_Move));
		if (move) {
			move._move--;
		}
		foreach (GameSystemMessage message in FindObjectsOfType(typeof(GameSystemMessage))) {
			message.MoveBlock();
		}
		foreach (Blocks line in lines) {
			DestroyBlock(line);
		}
		FindObjectOfType<sGame>().PlayHit();
		if (longest >= 4) {
			LaunchMissile(block._posInBoard);
		}
	}

	void Swap(Blocks a, Blocks b) {
		Vector2 pos = a._posInBoard;
		Place(a, (int)b._posInBoard.x, (int)b._posInBoard.y);
		Place(b, (int)pos.x, (int)pos.y);
	}

	// One missile, from pos to a random block left on the board.
	void LaunchMissile(Vector2 pos) {
		List<Blocks> left = new List<Blocks>();
		foreach (Blocks block in _boards) {
			if (block) {
				left.Add(block);
			}
		}
		if (left.Count == 0) {
			return;
		}
		GameObject missile = (GameObject)Instantiate(_missilePrefab);
		missile.transform.SetParent(transform);
		missile.transform.localPosition = pos;
		missile.GetComponent<BlockDestroyerMissile>().Init(this, left[Random.Range(0, left.Count)]);
	}

	public void DestroyBlock(Blocks block) {
		DestroyBlock((int)block._posInBoard.x, (int)block._posInBoard.y);
	}

	public void DestroyBlock(int x, int y) {
		Blocks block = _boards[y, x];
		if (!block) {
			return;
		}
		_boards[y, x] = null;
		Destroy(block.gameObject);
		_score += 10;
		foreach (GameSystemMessage message in FindObjectsOfType(typeof(GameSystemMessage))) {
			message.RemoveBlock(block._type);
			message.UpdateScore(_score);
		}
		int[,] near = { { x - 1, y }, { x + 1, y }, { x, y - 1 }, { x, y + 1 } };
		for (int i = 0; i < 4; i++) {
			if (near[i, 0] >= 0 && near[i, 1] >= 0 && near[i, 0] < _width && near[i, 1] < _height
			    && _boards[near[i, 1], near[i, 0]]) {
				_boards[near[i, 1], near[i, 0]].nearBlockDestroyed();
			}
		}
	}

	public int nowScore() {
		return _score;
	}

	public void DestroyThis() {
		Destroy(gameObject);
	}
}
