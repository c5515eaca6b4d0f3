/*
 * Destroys its own game object once the ParticleSystem on the same object reports it is no longer
 * alive, checked every frame.
 */
using UnityEngine;

public class FXAutoDestroy : MonoBehaviour {

    ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void Update()
    {        
        if (!ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
