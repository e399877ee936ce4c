/*
 * Lets a UI piece be dragged with the mouse at its starting distance from the camera. When the
 * piece rests on a collider with the same name, it snaps there and reports the match to the parent
 * Piezas. Overlapping a differently named collider sends it back to where the drag began.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class DragTransform : MonoBehaviour
{
    private Color mouseOverColor = Color.blue;
    private Color originalColor = Color.yellow;

    private Vector3 memory = new Vector3(0, 0, 0);

    private bool dragging = false;
    private float distance;

    void Start()
    {
        // Sizes the 2D collider to the rect, so mouse and trigger events cover the whole image.
        GetComponent<BoxCollider2D>().size = GetComponent<RectTransform>().rect.size;
    }

    void OnMouseEnter()
    {
    }

    void OnMouseExit()
    {
    }

    void OnMouseDown()
    {
        memory = transform.position;
        distance = Vector3.Distance(transform.position, Camera.main.transform.position);
        dragging = true;
    }

    void OnMouseUp()
    {
        dragging = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        print("-- " + other.name + " -- " + gameObject.name  + " -- " + dragging.ToString());
        // A match needs equal names and a released mouse. The collider is then disabled, so no
        // further trigger calls count this piece again.
        if (other.name == gameObject.name && dragging == false) 
        {
            GetComponent<Collider2D>().enabled = false;
            transform.position = other.transform.position;
            transform.parent.GetComponent<Piezas>().Emparejado();

            enabled = false;

            GetComponent<Image>().SetNativeSize();
        }
        else if (other.name != gameObject.name && transform.position != memory) 
        {
            transform.position = memory;
        }
    }

    void Update()
    {
        if (dragging)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Vector3 pos = ray.GetPoint(distance);
            // z is forced to 0 so the piece stays in the UI plane.
            pos.z = 0;
            transform.position = pos;
        }
    }
}
