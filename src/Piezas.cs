/*
 * Runs a cable-matching mini-game. The first half of the children get the sprites in order, and
 * the second half get the same sprites shuffled, each child named by its sprite index. A
 * DragTransform piece snaps onto a same-named child and calls Emparejado. Emparejado ends the game
 * after half the children are matched, sets the scene's piezas key to 1 and plays a scene-specific
 * reaction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Piezas : MonoBehaviour
{
    public Sprite[] sprites;

    int total = 0;
    private int ran;

    public string listaInsts;
    public string listaIndexs;

    private int emparejados;

    public GameObject temp1, temp2;
    public GameObject end;

    public Animator cables;

    void Start()
    {
        // Both passes use half the child count. For example, 6 children give 3: first children 0
        // to 2, then children 3 to 5.
        Mezclar(0, transform.childCount /2);
        Mezclar2(0, transform.childCount / 2);

        total = 0;
        emparejados = 0;
    }

    void Mezclar(int min, int needed)
    {
        List<int> numbers = new List<int>();

        for (int i = min; i <= needed; i++)
        {
            numbers.Add(i);
            listaInsts += numbers[i] + " ";
        }

        for (int i = min; i < needed; i++)
        {
            int inst = numbers[ran];

            // Sprite and name both come from i, so this half is in fixed order.
            transform.GetChild(i).GetComponent<Image>().sprite = sprites[i];
            transform.GetChild(i).name = i + "";
            listaIndexs = listaIndexs + inst + " ";
            numbers.RemoveAt(ran);
        }
    }

    void Mezclar2(int min, int needed)
    {
        List<int> numbers = new List<int>();

        for (int i = min; i <= needed - 1; i++)
        {
            numbers.Add(i);
            listaInsts += numbers[i] + " ";
        }

        for (int i = min; i < needed; i++)
        {
            // Draws a random remaining index, so the second half holds a shuffled copy of the
            // sprites. Each name matches its sprite index so pieces can pair by name.
            ran = Random.Range(0, numbers.Count);
            int inst = numbers[ran];

            transform.GetChild(i + needed).GetComponent<Image>().sprite = sprites[numbers[ran]];
            transform.GetChild(i + needed).name = numbers[ran] + "";
            listaIndexs = listaIndexs + inst + " ";
            numbers.RemoveAt(ran);
        }
    }

    public void Emparejado() 
    {
        print("Empareja");
        emparejados++;

        // Half the child count equals the number of pairs; reaching it shows end and records the
        // win.
        if (emparejados >= transform.childCount / 2) 
        {
            end.SetActive(true);
            PlayerPrefs.SetInt("piezas" + SceneManager.GetActiveScene().name, 1);
            if (SceneManager.GetActiveScene().name == "Cuarto") 
            {
                cables.Play("cablesCorrecto");
                // In Cuarto the object named MicroLicu is also removed from the scene.
                Destroy(GameObject.Find("MicroLicu"));
            }
            if (SceneManager.GetActiveScene().name == "Parque")
            {
                cables.gameObject.SetActive(false);
            }
            if (SceneManager.GetActiveScene().name == "Calle")
            {
                cables.Play("PosteCalleCorrecto");
            }
        }
    }

    /// <summary>
    /// Disabling this game makes Click recheck whether all three mini-games are done.
    /// </summary>
    private void OnDisable()
    {
        FindObjectOfType<Click>().CompareMiniResultados();
    }
}
