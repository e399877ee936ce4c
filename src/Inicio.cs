using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Menu script; in the scene named "Inicio" it clears all PlayerPrefs, which resets every
/// mini-game's completion key.
/// </summary>
public class Inicio : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (SceneManager.GetActiveScene().name == "Inicio") 
        {
            PlayerPrefs.DeleteAll();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame(int idLevel) 
    {
        SceneManager.LoadScene(idLevel);
    }

    public void QuitGame() 
    {
        Application.Quit();
    }

    public void OpenWeb(string link) 
    {
        Application.OpenURL(link);
    }
}
