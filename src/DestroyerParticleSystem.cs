using UnityEngine;

/*
 * Компонента за автоматично унищожение на префаби с tartycle systems по време на игра
 */
public class DestroyerParticleSystem : MonoBehaviour
{    
    ParticleSystem _particleSystem;
    // Use this for initialization
	void Start ()
    {
       // Falls back to a child ParticleSystem when the root has none.
       _particleSystem =  gameObject.GetComponent<ParticleSystem>();
       if (_particleSystem == null)
           _particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update ()
    {
       // The object is destroyed as soon as the system is not playing, including on the first
       // frame if it never started.
       if (!_particleSystem.isPlaying)
           Destroy(gameObject);
	}
}
