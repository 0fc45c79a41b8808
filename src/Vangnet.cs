/*
 * Calls Die on the Player component of any object that enters this trigger or hits it in a
 * collision.
 */
using UnityEngine;

public class Vangnet : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Player p = other.GetComponent<Player>();
        if (p != null)
        {
            p.Die();
        }
    }

    void OnCollisionEnter(Collision col)
    {
        Player p = col.gameObject.GetComponent<Player>();
        if (p != null)
        {
            p.Die();
        }
    }
}
