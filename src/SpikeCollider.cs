/*
 * Reloads the current scene when an object tagged Player touches this one, through either a solid
 * collision or a trigger.
 */
using UnityEngine;

public class SpikeCollider : MonoBehaviour
{

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag == "Player")
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
    }
}
