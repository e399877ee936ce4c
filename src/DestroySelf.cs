/*
 * Removes its object once its particle system finishes; without a particle system, only
 * destroySelf removes it.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour {

	ParticleSystem ps;

	void Awake()
	{
		ps = GetComponent<ParticleSystem> ();
	}


	void destroySelf()
	{
		Destroy (gameObject);
	}

	void Update ()
	{
		if (ps == null)
		{
			return;
		}

		if(!ps.IsAlive())
		{
			Destroy(gameObject);
		}
	}
}
