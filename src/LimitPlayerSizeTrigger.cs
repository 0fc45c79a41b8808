/*
 * While a collider with a Player on itself or a child is inside this trigger, the player gets a
 * temporary scale limit of maxScale, which is removed on exit.
 */
using UnityEngine;

public class LimitPlayerSizeTrigger : MonoBehaviour
{

    public float maxScale = 1f;
    void OnTriggerEnter(Collider collider)
    {
        
        Player p = collider.GetComponentInChildren<Player>();
        if (p != null)
        { 
            p.SetTempScaleLimit(maxScale);
        }
    }
    void OnTriggerExit(Collider collider)
    {
        Player p = collider.GetComponentInChildren<Player>();
        if (p != null)
        {            
            p.RemoveTempScaleLimit();
        }
    }
}
