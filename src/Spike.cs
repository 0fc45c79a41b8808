/*
 * On Start, tags each direct child "spike" and adds a SpikeCollider to the game object of that
 * child's collider.
 */
using UnityEngine;

public class Spike : MonoBehaviour
{
    void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).tag = "spike";
            transform.GetChild(i).collider.gameObject.AddComponent("SpikeCollider");
        }
    }
}
