/*
 * Moves particles to the pointer's world position while the left mouse button is held. Boost
 * particles are used when GameConstants.isUsingBoost is set, and bubbles only while the soap step
 * reports isApplyingSoap.
 */
using UnityEngine;
using Pelnovel.Managers;

public class mTouchParticleSystem : MonoBehaviour {
    public GameObject bubbles;
    public GameObject boosteParticles;

    public mTextureSoapProgress progressManager;
    private void Start() {
    }

    private void Update() {
        if (Input.GetMouseButton(0)) {
            Vector3 position = Input.mousePosition;
            // ScreenToWorldPoint treats z as the distance from the camera, so the particles sit
            // 0.4 units in front of Camera.main.
            position.z = 0.4f;
            var pos = Camera.main.ScreenToWorldPoint(position);

            if (GameConstants.isUsingBoost) {
                bubbles.SetActive(false);
                boosteParticles.SetActive(true);
                boosteParticles.transform.localPosition = pos;
            } else if (progressManager.isApplyingSoap) {

                bubbles.SetActive(true);
                boosteParticles.SetActive(false);
                bubbles.transform.position = pos;
            }
        } else if (Input.GetMouseButtonUp(0)) {
            bubbles.SetActive(false);
        }
    }
}
