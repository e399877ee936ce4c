/*
 * Plays this object's AudioSource while the mouse hovers over its collider.
 */
using UnityEngine;

public class Sonar : MonoBehaviour
{
    AudioSource sonido;

    void Start()
    {
        sonido = GetComponent<AudioSource>();
    }

    void OnMouseOver()
    {
        // OnMouseOver fires every frame, so this check stops the clip from restarting.
        if (!sonido.isPlaying)
        {
            sonido.Play();
        }
        
    }
}
