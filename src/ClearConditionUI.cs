/*
 * Builds labels under this object for the scene's clear condition and refreshes them every frame
 * until the condition is met. A score goal gets a title, a score/target label and stars that grow
 * as the score rises. A block-removal goal gets a count label and an icon for each block type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClearConditionUI : ConditionUI {

	GameClearCondition _clearCondition;
	GameClearCondition.ClearType type;
	/// <summary>
	/// Holds only the labels that Update rewrites: one in SCORE mode, or one per block type in
	/// REMOVEBLOCKS mode, in the same order as _types.
	/// </summary>
	List<TextMesh> _text = new List<TextMesh>();
	public GameObject[] star;
	bool fin;
	
	void Awake() {
		_clearCondition
			= (GameClearCondition)FindObjectOfType (typeof(GameClearCondition));
		type = _clearCondition.clearType ();
		switch (type) {
			case GameClearCondition.ClearType.SCORE:
			{
				MakeText (
					"Score",
					new Vector2 (0.0f, +0.2f),
					40,
					Color.black
				);
				_text.Add (
					MakeText (
						"",
						new Vector2 (0.0f, -0.2f),
						30,
						Color.black
					)
				);
				break;
			}
			case GameClearCondition.ClearType.REMOVEBLOCKS:
			{
				GameClearCondition_Blocks con 
					= (GameClearCondition_Blocks)_clearCondition;
				// Types are laid out in two columns, with i%2 picking the column (0.53 apart) and
				// i/2 the row (0.4 lower each). For example, i=3 puts its label at (0.36, -0.2)
				// and its icon at (0.13, -0.2); labels read "30" until the first Update.
				for(int i = 0; i < con._types.Length; i++) {
					Sprite sprite
						= con._types[i].GetComponent<SpriteRenderer>().sprite;
					_text.Add (
						MakeText (
							"30",
								new Vector2(-0.17f+0.53f*(i%2),0.2f-0.4f*(i/2)),
							30,
							Color.black							
						)
					);
					MakeSprite(sprite,new Vector2(-0.4f+0.53f*(i%2),0.2f-0.4f*(i/2)));
				}
				break;
			}
		}
	}

	/// <summary>
	/// Removes the earlier count labels and repeats the Awake setup.
	/// </summary>
	public void Restart()
	{
		foreach (TextMesh text in _text) Destroy (text.gameObject);
		_text.Clear ();
		_clearCondition
			= (GameClearCondition)FindObjectOfType (typeof(GameClearCondition));
		type = _clearCondition.clearType ();
		switch (type) {
		case GameClearCondition.ClearType.SCORE:
			{
				MakeText (
					"Score",
					new Vector2 (0.0f, +0.2f),
					40,
					Color.black
				);
				_text.Add (
					MakeText (
						"",
						new Vector2 (0.0f, -0.2f),
						30,
						Color.black
					)
				);
				break;
			}
		case GameClearCondition.ClearType.REMOVEBLOCKS:
			{
				GameClearCondition_Blocks con 
				= (GameClearCondition_Blocks)_clearCondition;
				for(int i = 0; i < con._types.Length; i++) {
					Sprite sprite
						= con._types[i].GetComponent<SpriteRenderer>().sprite;
					_text.Add (
						MakeText (
							"30",
							new Vector2(-0.17f+0.53f*(i%2),0.2f-0.4f*(i/2)),
							30,
							Color.black							
							)
					);
					MakeSprite(sprite,new Vector2(-0.4f+0.53f*(i%2),0.2f-0.4f*(i/2)));
				}
				break;
			}
		}
	}

	void Update () {
		// Once the condition is met, fin stops all later refreshes, but that same frame's labels
		// are still written.
		if (!fin) {
			if (_clearCondition.isClear ()) {
				Finish ();
				fin = true;
			}
			switch (type) {
				case GameClearCondition.ClearType.SCORE:
			{
				GameClearCondition_Score con
						= (GameClearCondition_Score)_clearCondition;
					int score = con._system.nowScore ();
				int target = con._targetScore;
					// Stars grow as the score passes thirds of the target; the float cast avoids
					// integer division. For example, score 250 against target 300 gives
					// 3*250/300-1 = 1.5, so stars 0 and 1 grow.
					for (int i = 0; i < ((float)score /target)*3f-1 && i < star.Length; i++)
				    {
						star [i].transform.localScale = new Vector2(0.82f,0.9f);
				    }
				_text [0].text
						= score + "/" + target;
				break;
			}
			case GameClearCondition.ClearType.REMOVEBLOCKS:
			{
				GameClearCondition_Blocks con 
					= (GameClearCondition_Blocks)_clearCondition;
				for (int i = 0; i < _text.Count; i++) {
					// Writes _count[i] into the label created for block type i.
					_text [i].text
						= "" + con._count [i];
				}
				break;
			}
			}
		}
	}
}
