/*
 * Keeps a list of hair tags and a particle pool, and on trigger entry tests the entering
 * collider's tag against that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Triggerr : MonoBehaviour {
    public List<string> HairTags;
    public ObjectPooling HairParticlePool;
    private void Start() {
        
    }
    private void OnTriggerEnter(Collider collider) {
        if (HairTags.Contains(collider.tag)) {
            
        }
    }
}
