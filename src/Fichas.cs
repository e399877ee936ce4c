/*
 * Runs a memory card mini-game over this object's child buttons. Start deals sprites in pairs at
 * random, and OnClickFicha keeps up to two face-up cards in temp1 and temp2. A matching pair stays
 * disabled and counts toward the win. A mismatch locks every card for one second in WaitandRevert,
 * after which both cards flip back. When all pairs are found the scene's fichas key is set to 1,
 * and disabling the object makes Click recheck overall progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Fichas : MonoBehaviour
{
    public Sprite[] sprites;

    int total = 0;
    private int ran;

    public string listaInsts;
    public string listaIndexs;

    private int revelated;

    public GameObject temp1, temp2;

    public GameObject end;

    public Animator beba;

    public Button ActionButton;

    void Start()
    {
        Mezclar(0, transform.childCount - 1);

        total = 0;
        revelated = 0;
    }

    /// <summary>
    /// Builds a list that holds each index from min to needed/2 twice, then gives each child a
    /// random remaining entry. Example: 6 children give needed 5, the list 0,1,2,0,1,2 and three
    /// pairs of sprites.
    /// </summary>
    void Mezclar(int min, int needed) 
    {
        List<int> numbers = new List<int>();

        for (int i = min; i <= needed / 2; i++) 
        {
            numbers.Add(i);
            listaInsts += numbers[i] + " ";
        }

        for (int i = min; i <= needed / 2; i++)
        {
            numbers.Add(i);
            listaInsts += numbers[i] + " ";
        }

        for (int i = min; i < needed + 1; i++) 
        {
            // With int arguments the upper bound is excluded, so ran always indexes the list.
            // Removing the drawn entry limits each sprite to two cards.
            ran = Random.Range(0, numbers.Count);
            int inst = numbers[ran];

            transform.GetChild(i).GetComponent<Image>().sprite = sprites[numbers[ran]];
            listaIndexs = listaIndexs + inst + " ";
            numbers.RemoveAt(ran);
        }
    }

    public void OnClickFicha(GameObject fichita)
    {
        if (temp1 == null) 
        {
            temp1 = fichita;
            temp1.GetComponent<Button>().interactable = false;

            GetComponent<AudioSource>().Play();

            // ActionButton stays locked while only one card of a pair is open.
            ActionButton.interactable = false;
        }

        else if (temp2 == null)
        {
            GetComponent<AudioSource>().Play();
            temp2 = fichita;
            temp2.GetComponent<Button>().interactable = false;

            // Two cards match when they were given the same Sprite asset.
            if (temp1.GetComponent<Image>().sprite == temp2.GetComponent<Image>().sprite)
            {
                print("Hit");
                ActionButton.interactable = true;

                revelated++;

                // Each hit is one pair, so the game ends when hits reach half the child count, for
                // example 3 for 6 cards.
                if (revelated == transform.childCount / 2) 
                {
                    end.SetActive(true);

                    PlayerPrefs.SetInt("fichas" + SceneManager.GetActiveScene().name, 1);

                    if (SceneManager.GetActiveScene().name == "Cuarto") 
                    {
                        beba.Play("bebaOso");
                    }
                    if (SceneManager.GetActiveScene().name == "Parque")
                    {
                        beba.gameObject.SetActive(false);
                    }
                    if (SceneManager.GetActiveScene().name == "Calle")
                    {
                        beba.Play("PosteParqueCorrecto");
                    }
                }

                // Disabling the Button keeps matched cards unclickable even after WaitandRevert
                // sets interactable back on all children.
                temp1.GetComponent<Button>().enabled = false;
                temp2.GetComponent<Button>().enabled = false;
                temp1 = null;
                temp2 = null;

            }
            else
            {
                // Locks every card so a third card cannot be picked during the one-second wait.
                foreach(Transform child in transform) 
                {
                    child.GetComponent<Button>().interactable = false;
                }
                
                StartCoroutine(WaitandRevert());
            }
        }
    }

    public void CompareImage(Image image) 
    {
        print(image.name);
    }

    IEnumerator WaitandRevert() 
    {
        yield return new WaitForSeconds(1); 
        foreach (Transform child in transform)
        {
            child.GetComponent<Button>().interactable = true;
        }

        temp1.GetComponent<Animator>().Play("Revert");
        temp2.GetComponent<Animator>().Play("Revert");

        temp1 = null;
        temp2 = null;

        ActionButton.interactable = true;
    }

    /// <summary>
    /// Whenever this component or its object is disabled, Click rechecks all three results.
    /// </summary>
    private void OnDisable()
    {
        FindObjectOfType<Click>().CompareMiniResultados();
    }
}
