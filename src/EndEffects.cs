/*
 * Plays the end-of-level effect on the player. Trigger starts a coroutine that moves the player to
 * this object's position and flattens it to half height. The coroutine also widens both particle
 * objects and raises their emission and lifetime. It then holds the flat scale for one second and
 * shrinks the player afterwards.
 */
using UnityEngine;
using System.Collections;

public class EndEffects : MonoBehaviour
{
    public GameObject particles;
    public GameObject particles2;

    public void Trigger()
    {
        StartCoroutine(TriggerRoutine());
    }

    IEnumerator TriggerRoutine()
    {
        float timer = 1f;

        Player p = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();

        p.Teleport(p.transform.position, transform.position, false);
        p.transform.localScale = new Vector3(1, 0.5f, 1);

        particles.transform.localScale = new Vector3(2, 0.1f, 2);
        particles.particleSystem.emissionRate = 70;            
        particles.particleSystem.startLifetime = 4;

        particles2.transform.localScale = new Vector3(2, 0.1f, 2);
        particles2.particleSystem.emissionRate = 70;
        particles2.particleSystem.startLifetime = 4;
        
        while (enabled)
        {
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
                p.transform.localScale = new Vector3(1, 0.5f, 1);
            }
            else
            {
                // After the first second, scale drops by (1, 0.5, 1) / 4 per second, so x goes
                // from 1 to 0 in about four seconds; the loop keeps running while this component
                // is enabled.
                p.transform.localScale -= new Vector3(1, 0.5f, 1) * Time.deltaTime / 4;
            }

            yield return null;
        }
    }
}
