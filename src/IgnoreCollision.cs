/*
 * On Start, turns off physics contact between this object's collider and ToIgnore, if one is
 * assigned.
 */
using UnityEngine;

public class IgnoreCollision : MonoBehaviour
{
    public Collider ToIgnore;
    void Start()
    {
        if (ToIgnore == null)
        {
            return;
        }
        
        Physics.IgnoreCollision(this.collider, ToIgnore);
    }
}
