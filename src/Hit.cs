/*
 * Plays one of seven hit clips, chosen at random on creation, and destroys its object when
 * playback ends.
 */
using UnityEngine;

public class Hit : MonoBehaviour {
	public AudioClip _hit1;
	public AudioClip _hit2;
	public AudioClip HitClip0,HitClip1,HitClip2,HitClip3,HitClip4,HitClip5,HitClip6;

	void Awake()
	{
		// Random.Range with ints excludes 7, so 0 to 6 select the seven clips and the default case
		// is never reached.
		switch (Random.Range(0,7)) {
		case 0:
			GetComponent<AudioSource> ().clip = HitClip0;
			break;
		case 1:
			GetComponent<AudioSource> ().clip = HitClip1;
			break;
		case 2:
			GetComponent<AudioSource> ().clip = HitClip2;
			break;
		case 3:
			GetComponent<AudioSource> ().clip = HitClip3;
			break;
		case 4:
			GetComponent<AudioSource> ().clip = HitClip4;
			break;
		case 5:
			GetComponent<AudioSource> ().clip = HitClip5;
			break;
		case 6:
			GetComponent<AudioSource> ().clip = HitClip6;
			break;

		default:
			break;
		}
	}

	// Use this for initialization
	void Start () {
		GetComponent<AudioSource> ().Play ();
	}
	
	// Update is called once per frame
	void Update () {
		// Start runs before the first Update, so playback has already begun when this is first
		// checked.
		if (!GetComponent<AudioSource> ().isPlaying) {
			Destroy (gameObject);
		}
	}
}
