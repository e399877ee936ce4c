/*
 * Runs a puzzle round. Awake spawns a puzzle and binds the move and score conditions to a
 * GameSystem, and Start then tears the system down and hides the parent panel. While neither
 * result panel is showing, Update shows the win panel if the target is reached with moves left, or
 * the lose panel once moves run out. It also refreshes the move and score displays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;

public class sGame : ConditionUI {
	GameOverCondition _overCondition;
	GameOverCondition.OverType type;

	public GameOverCondition_Move _gameOverConditionsMove;
	public GameClearCondition_Score _gameClearCondition_Score;

	public GameObject _ganaste;
	public GameObject _perdiste;

	public GameObject _puzzle;
	public GameObject _puzzlePrefab;
	public GameObject _hit;

	public Button Back;

	public Text _movimientos;
	public Slider _puntos;
	float puntos;

	bool fin;
	public Animator libros;

	void Awake()
	{
		_gameOverConditionsMove = (GameOverCondition_Move)FindObjectOfType (typeof(GameOverCondition_Move));
		_gameClearCondition_Score = (GameClearCondition_Score)FindObjectOfType (typeof(GameClearCondition_Score));



		RestarGame ();
		_overCondition = (GameOverCondition)FindObjectOfType(typeof(GameOverCondition));
		type = _overCondition.overType();
		switch (type) {
		case GameOverCondition.OverType.MOVE:
			{
				break;
			}
		}
	}

	void Start ()
	{
		_puzzle.GetComponent<GameSystem> ().DestroyThis ();
		gameObject.transform.parent.gameObject.SetActive (false);
	}

	void Update ()
	{
		if (!(_perdiste.activeInHierarchy || _ganaste.activeInHierarchy))
		{
			// Winning here uses >=, so exactly reaching the target wins, whereas the score
			// condition's isClear needs a higher score.
			if (_gameOverConditionsMove._move > 0) {
				if (_gameClearCondition_Score._system.nowScore () >= _gameClearCondition_Score._targetScore)
				{
					// Saves a per-scene flag under "match" plus the scene name, for example
					// "matchParque".
					PlayerPrefs.SetInt ("match"+SceneManager.GetActiveScene().name, 1);
					if (SceneManager.GetActiveScene().name=="Cuarto")
					{
						libros.Play ("librosCorrecto");
					}
					if (SceneManager.GetActiveScene().name=="Parque")
					{
						libros.Play ("subeBien");
					}
					if (SceneManager.GetActiveScene().name=="Calle")
					{
						libros.gameObject.SetActive (false);
					}

					_ganaste.SetActive (true);
					_ganaste.GetComponent<AudioSource> ().Play ();

				}
			}
			else
			{
				_perdiste.SetActive (true);
				_perdiste.GetComponent<AudioSource> ().Play ();

			}
		}
		else if (_puzzle && _puzzle.activeInHierarchy)
		{
			// While a result panel is showing and the puzzle is still active, DestroyThis is
			// called on its system every frame.
			_puzzle.GetComponent<GameSystem> ().DestroyThis ();

		}
		if (!fin) {
			if (_overCondition.isOver ()) {
				Finish ();
				fin = true;
			}

		puntos = _gameClearCondition_Score._system.nowScore ();
			// Displays moves used: the count starts at 3000, so 2990 left shows as 10.
			_movimientos.text = (3000 - _gameOverConditionsMove._move).ToString();
			// The slider is score over target, for example 150/300 = 0.5; puntos is a float, so
			// this is not integer division.
			_puntos.value = puntos/_gameClearCondition_Score._targetScore;

		}
	}

	public void RestarGame ()
	{
		_puntos.value = 0; 
		// Resets the move budget that the lose check and the move display count against.
		_gameOverConditionsMove._move = 3000;
		_puzzle = (GameObject)Instantiate (_puzzlePrefab);
		_puzzle.name = "PuzzleSystem";
		_puzzle.transform.SetParent (transform.parent);

		_gameOverConditionsMove._system = (GameSystem)FindObjectOfType (typeof(GameSystem));
		_gameClearCondition_Score._system = (GameSystem)FindObjectOfType (typeof(GameSystem));
	}

	public void DestroyGame()
	{
		if (_puzzle) {
			_puzzle.GetComponent<GameSystem> ().DestroyThis ();
		}
	}

	public void PlayHit ()
	{
		Instantiate (_hit);
	}

	void OnDisable ()
	{
		// Runs when this object is disabled, including when Start deactivates its parent, and asks
		// the scene's Click object to compare mini results.
		FindObjectOfType<Click>().CompareMiniResultados ();
	}
}
