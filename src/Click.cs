/*
 * Handles mouse input on scene objects: hovering and clicking play player animations and sounds.
 * Clicking certain named objects can send the mother animator toward a mini-game, or trigger a
 * camera flash and a photo animation. Background objects use their own pair of states (overBG,
 * clickBG). Other objects are ignored while the wall object is active, and both photo clicks and
 * Mom.OpenMiniGame switch it on. Progress is read from PlayerPrefs keys made of a prefix (fichas,
 * piezas, match) plus the active scene name, which the mini-games set to 1. CompareMiniResultados
 * reveals Next once all three are done, and NextLevel picks a scene from that same progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Click : MonoBehaviour
{
    /// <summary>
    /// When true the object only plays the clickBG and overBG states; when false it goes through
    /// the wall and animation-state guards and the per-name reactions.
    /// </summary>
    public bool isBackground;
    
    public Animator playerAnim;
    public Animator momAnim;
    public Animator flashAnim;

    /// <summary>
    /// Full-screen Image; while it is active in the hierarchy, non-background hover and click do
    /// nothing. Photo clicks make it transparent and Mom makes it semi-transparent.
    /// </summary>
    public GameObject wall;
    /// <summary>
    /// Object that CompareMiniResultados activates once all three mini-game keys for the active
    /// scene read 1.
    /// </summary>
    public GameObject Next;

    /// <summary>
    /// Set to true when hovering starts this object's sound, and back to false on mouse exit.
    /// </summary>
    public bool YaSono;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// State checks read layer 0 and only the state active now, so a click during clickO or any
    /// Foto state is dropped until that state ends.
    /// </summary>
    private void OnMouseDown()
    {
        if (isBackground) 
        {
            // Does not restart clickBG while it is already playing, so repeated clicks don't reset
            // it.
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("clickBG"))
            {
                playerAnim.Play("clickBG");
                GetComponent<AudioSource>().Play();
            }
        }
        else 
        {
            // The wall is active while a photo plays or a mini-game is open, which blocks object
            // clicks.
            if (!wall.activeInHierarchy) 
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("clickO")) 
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Foto"))
                    {
                        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Foto2"))
                        {
                            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Foto3"))
                            {
                                // Tapa and posteLuz always get the photo animation; every other
                                // object gets the plain click animation and its sound.
                                if (gameObject.name == "Tapa" || gameObject.name == "posteLuz")
                                {
                                    playerAnim.Play("Foto");

                                    // An active wall with alpha 0 blocks further clicks and hovers
                                    // without darkening the screen.
                                    wall.SetActive(true);
                                    wall.GetComponent<Image>().color = new Color(0, 0, 0, 0);

                                    GetComponent<AudioSource>().Play();
                                }
                                else
                                {
                                    playerAnim.Play("clickO");
                                    GetComponent<AudioSource>().Play();
                                }
                                
                                // For Pozo or Arbol the else branch above has already requested
                                // clickO and played the sound; this then requests Foto3 with a
                                // flash and plays the sound again.
                                if (gameObject.name == "Pozo" || gameObject.name == "Arbol")
                                {
                                    flashAnim.Play("Flash");
                                    playerAnim.Play("Foto3");

                                    wall.SetActive(true);
                                    wall.GetComponent<Image>().color = new Color(0, 0, 0, 0);

                                    GetComponent<AudioSource>().Play();
                                }

                                // The player's own AudioSource plays on every accepted
                                // non-background click, in addition to this object's sound.
                                playerAnim.gameObject.GetComponent<AudioSource>().Play();

                                // GetInt returns 0 for a key never set, so 0 means that mini-game
                                // is unfinished. Example: in scene Cuarto, clicking Beba before
                                // fichasCuarto becomes 1 plays gotoBeba.
                                switch (gameObject.name)
                                {
                                    case "Beba":
                                        if (PlayerPrefs.GetInt("fichas" + SceneManager.GetActiveScene().name) == 0)
                                        {
                                            momAnim.Play("gotoBeba");
                                        }
                                        break;

                                    case "Cables":
                                        if (PlayerPrefs.GetInt("piezas" + SceneManager.GetActiveScene().name) == 0)
                                        {
                                            momAnim.Play("gotoCables");
                                        }
                                        break;

                                    // CableRadio checks the match key but sends the mother to
                                    // gotoLibros.
                                    case "CableRadio":

                                        if (PlayerPrefs.GetInt("match" + SceneManager.GetActiveScene().name) == 0)
                                        {
                                            momAnim.Play("gotoLibros");
                                        }
                                        break;

                                    case "posteCalle":

                                        if (PlayerPrefs.GetInt("piezas" + SceneManager.GetActiveScene().name) == 0)
                                        {
                                            flashAnim.Play("Flash");
                                            playerAnim.Play("Foto2");

                                            wall.SetActive(true);
                                            wall.GetComponent<Image>().color = new Color(0, 0, 0, 0);

                                            GetComponent<AudioSource>().Play();
                                        }
                                        break;

                                    // Tapa and posteLuz already started Foto above, so here only
                                    // the flash is added while piezas is unfinished.
                                    case "Tapa":
                                        if (PlayerPrefs.GetInt("piezas" + SceneManager.GetActiveScene().name) == 0)
                                        {
                                            flashAnim.Play("Flash");
                                        }
                                        break;

                                    case "posteLuz":
                                        if (PlayerPrefs.GetInt("piezas" + SceneManager.GetActiveScene().name) == 0)
                                        {
                                            flashAnim.Play("Flash");
                                        }
                                        break;

                                    case "poste":
                                        if (PlayerPrefs.GetInt("piezas" + SceneManager.GetActiveScene().name) == 0)
                                        {
                                            flashAnim.Play("Flash");
                                            playerAnim.Play("Foto2");

                                            wall.SetActive(true);
                                            wall.GetComponent<Image>().color = new Color(0, 0, 0, 0);

                                            GetComponent<AudioSource>().Play();
                                        }
                                        break;

                                    case "Gato":
                                        print("Gato");
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame the cursor stays over the collider and uses the same wall and state guards
    /// as clicks.
    /// </summary>
    private void OnMouseOver()
    {
        if (isBackground) 
        {
            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("overBG"))
            {
                // Hover is not played over clickBG, so the click animation is not cut off.
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("clickBG"))
                {
                    playerAnim.Play("overBG");
                }
            }
        }
        else 
        {
            if (!wall.activeInHierarchy)
            {
                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("overO"))
                {
                    if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("clickO"))
                    {
                        if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Foto"))
                        {
                            if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Foto2"))
                            {
                                if (!playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Foto3"))
                                {
                                    playerAnim.Play("overO");
                                    // Only starts the sound when it is not already playing, since
                                    // this method runs every frame.
                                    if (!GetComponent<AudioSource>().isPlaying) 
                                    {
                                        GetComponent<AudioSource>().Play();
                                        YaSono = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void OnMouseExit()
    {
        if (!isBackground) 
        {
            YaSono = false;
        }
    }

    /// <summary>
    /// Plays this object's sound only when its AudioSource component is enabled.
    /// </summary>
    private void SonidoPlay()
    {
        if (GetComponent<AudioSource>().enabled) 
        {
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// All three keys must read exactly 1 for the active scene. Any other value, including the
    /// default 0, leaves Next as it was.
    /// </summary>
    public void CompareMiniResultados() 
    {
        if (PlayerPrefs.GetInt("fichas" + SceneManager.GetActiveScene().name) == 1) 
        {
            if (PlayerPrefs.GetInt("piezas" + SceneManager.GetActiveScene().name) == 1) 
            {
                if (PlayerPrefs.GetInt("match" + SceneManager.GetActiveScene().name) == 1) 
                {
                    Next.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Chooses a scene by build index, for some ids based on saved progress.
    /// </summary>
    public void NextLevel(int idLevel) 
    {
        print(PlayerPrefs.GetInt("fichasCuarto"));
        if (idLevel == 0) 
        {
            // Id 0 loads scene 1 only when none of the Cuarto mini-games is marked done, as after
            // PlayerPrefs were cleared; otherwise nothing loads.
            if (PlayerPrefs.GetInt("fichasCuarto") == 0 && PlayerPrefs.GetInt("piezasCuarto") == 0 && PlayerPrefs.GetInt("matchCuarto") == 0)
            {
                SceneManager.LoadScene(1);
            }
        }

        else if (idLevel == 2)
        {
            // Id 2 loads scene 0 once all three Parque mini-games are done, and loads scene 2
            // otherwise.
            if (PlayerPrefs.GetInt("fichasParque") == 1 && PlayerPrefs.GetInt("piezasParque") == 1 && PlayerPrefs.GetInt("matchParque") == 1)
            {
                SceneManager.LoadScene(0);
            }
            else
            {
                SceneManager.LoadScene(2);
            }
        }
        else
        {
            // Any other id is loaded directly with no progress check.
            SceneManager.LoadScene(idLevel);
        }   
    }
}
