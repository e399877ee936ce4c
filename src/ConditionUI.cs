/*
 * Base for condition panels: it creates text and sprite children, enlarges the result window when
 * a condition finishes, and can broadcast a message.
 */
using UnityEngine;

public class ConditionUI : MonoBehaviour {

	public GameObject window;

	public void Finish() {
		if(window != null) {
			window.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
		}
	}

	/// <summary>
	/// Only root objects receive fun, and SendMessage calls it on each script of such an object;
	/// objects without a receiver are skipped silently.
	/// </summary>
	public static void BroadcastAll(string fun, object msg) {
		GameObject[] objs
			= (GameObject[])FindObjectsOfType(typeof(GameObject));
		foreach(GameObject tobj in objs) {
			if (tobj && tobj.transform.parent == null) {
				tobj.gameObject.SendMessage(fun,
				                            msg,
				                            SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public TextMesh MakeText(string strText, Vector2 pos, int size, Color c,
	                         TextAnchor anchor = TextAnchor.MiddleCenter) {
		// Needs a TextMesh already in the scene, whose renderer material is reused for the new
		// label and then tinted with c.
		TextMesh tobj = (TextMesh)FindObjectOfType (typeof(TextMesh));
		GameObject gobj = new GameObject();
		gobj.transform.parent = transform;

		gobj.transform.localPosition = pos;
		// A new GameObject starts at scale 1, so the label ends up at 0.1 on x and y.
		gobj.transform.localScale
			= new Vector3 (gobj.transform.localScale.x/10f, gobj.transform.localScale.y/10f, 1);
		TextMesh text = gobj.AddComponent<TextMesh>();
		text.font = (Font)Resources.GetBuiltinResource(
			typeof(Font), "Arial.ttf");

		text.text = strText;
		text.fontSize = size;
		text.anchor = anchor;

		gobj.GetComponent<Renderer>().material
			= tobj.GetComponent<Renderer> ().material;
		gobj.GetComponent<Renderer>().material.color = c;

		return text;
	}

	public GameObject MakeSprite(Sprite sprite, Vector2 pos) {
		GameObject gobj = new GameObject ();
		gobj.transform.parent = transform;
		gobj.transform.localPosition = pos;
		gobj.transform.localScale = new Vector3 (0.3f, 0.4f, 1);
		SpriteRenderer spriteRenderer
				= gobj.AddComponent<SpriteRenderer> ();
			spriteRenderer.sprite = sprite;
		return gobj;
	}
}
