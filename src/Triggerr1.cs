/*
 * A hair piece that disappears when touched by a hair-tagged collider, optionally spawning pooled
 * particles first, and turns to foam once when a brush touches it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Triggerr1 : MonoBehaviour {
    public List<string> HairTags;
    public ObjectPooling HairParticlePool;
    
    public bool generateParticles;
    public MeshRenderer renderer;
    public Material foamMaterial;
    void Start() {
        
    }
    void OnTriggerEnter(Collider collider) {
        if (HairTags.Contains(collider.tag))
        {
            if (generateParticles) {
                HairParticlePool.GenerateNext(transform.position, Quaternion.Euler(90, 0, 0), null, 5f);
            }
            gameObject.SetActive(false);

        }
        if (generateParticles && collider.CompareTag("Brush"))
        {
            // Clearing the flag makes the foam count rise only once per piece and stops later
            // particle spawns from it.
            generateParticles = false;
            renderer = GetComponent<MeshRenderer>();
            renderer.material = foamMaterial;
            FoamChecker.foam.IncFoamCount();

        }
    }
}
