/*
 * Ends a level when the player touches this object, either through a trigger or through a solid
 * collision. It freezes and disables the player, shakes the camera, starts the completion
 * particles and the end sound, stops the level timer, and runs the EndEffects coroutine on the
 * same object. It then asks LevelManager to complete the level after a four-second delay and hides
 * the in-game buttons. Start must run before any contact, because the handler uses the camera
 * shaker that Start caches from the main camera.
 */
using UnityEngine;

public class End : MonoBehaviour
{
    private const float delay= 4f;
    public ParticleSystem[] completedParticleSystems;

    private const float camShakeRadius = 0.2f;
    private CameraShaker camshaker;
    private EndEffects endEffects;

    void Start()
    {
        camshaker = Camera.main.GetComponent<CameraShaker>();
        endEffects = GetComponent<EndEffects>();
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            //freeze/disable player
            other.rigidbody.isKinematic = true;
            Player p = other.GetComponent<Player>();
            p.ended = true;
            p.enabled = false;

            camshaker.Shake(camShakeRadius);

            foreach (ParticleSystem cps in this.completedParticleSystems)
            {
                cps.enableEmission = true;
                cps.Play(true);
            }

            if (SFXManager.Instance != null)
            {
                SFXManager.Instance.PlayOneTime("End");
            }
            
            if (LevelManager.Instance != null)
            {
                // Invoke by name calls CompleteLevel on the LevelManager after delay seconds, so
                // the end effects play for four seconds before the level completes.
                LevelManager.Instance.Invoke("CompleteLevel", delay);
            }
            
            if (LevelTimer.Instance != null)
            {
                LevelTimer.Instance.Stop();
            }
            
            if (endEffects != null)
            {
                endEffects.Trigger();
            }

            Invoke("DisableInGameButtons", 0f);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // A solid hit is handled like a trigger entry by passing its collider on, so both kinds of
        // contact run one code path.
        OnTriggerEnter(collision.collider);
    }

    private void DisableInGameButtons()
    {
        InGameButtons inGame = (InGameButtons) GameObject.FindObjectOfType(typeof (InGameButtons));
        if (inGame != null)
        {
            NGUITools.SetActive(inGame.gameObject, false);
        }
    }
}
