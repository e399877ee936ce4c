/*
 * Shows a splash sprite on start with both screens hidden, then a coroutine swaps in the start
 * sprite and enables the start screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Background : MonoBehaviour {
	public Sprite bSplash;
	public Sprite bInicio;

	public GameObject _Inicio;
	public GameObject _Game;

	// Use this for initialization
	void Start () {
		_Game.SetActive(false);
		_Inicio.SetActive(false);
		GetComponent<Image> ().sprite = bSplash;
		StartCoroutine (SplashCountDown());
	}

	IEnumerator SplashCountDown()
	{
		// After the two-second splash, the game object is still left inactive.
		yield return new WaitForSeconds(2.0f);
		GetComponent<Image> ().sprite = bInicio;
		_Inicio.SetActive(true);
	}
}
