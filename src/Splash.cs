/*
 * Shows the menu and destroys the splash object when StartMenu is called.
 */
using UnityEngine;

public class Splash : MonoBehaviour
{
    public GameObject Menu;

    public void StartMenu() 
    {
        Menu.SetActive(true);
        Destroy(gameObject);
    }
}
