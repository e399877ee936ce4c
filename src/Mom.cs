/*
 * Opens one of three mini-game objects by id after dimming the screen with the wall, stopping the
 * camera music and disabling the three peligro animators. controlFinal lets other objects ask
 * Click to recheck progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mom : MonoBehaviour
{
    public GameObject wall;

    public AudioSource cameraMusic;

    public GameObject miniGame1, miniGame2, miniGame3;

    public Animator peligro1, peligro2, peligro3;

    public void OpenMiniGame(int idMiniGame) 
    {
        wall.SetActive(true);
        // Alpha 0.59 darkens the scene behind the mini-game, unlike the transparent wall used for
        // photos.
        wall.GetComponent<Image>().color = new Color(0, 0, 0, 0.59f);

        cameraMusic.Stop();

        peligro1.enabled = false;
        peligro2.enabled = false;
        peligro3.enabled = false;

        switch (idMiniGame) 
        {
            case 1:
                miniGame1.SetActive(true);
                break;
            case 2:
                miniGame2.SetActive(true);
                break;
            case 3:
                miniGame3.SetActive(true);

                // Id 3 also destroys and restarts the sGame instance found in the scene.
                FindObjectOfType<sGame>().DestroyGame();
                FindObjectOfType<sGame>().RestarGame();
                break;
        }
    }

    public void controlFinal() 
    {
        FindObjectOfType<Click>().CompareMiniResultados();
    }
}
