/*
 * Sends objects between a portal and its target, and bounces them back from a portal with no
 * target. When a rigidbody leaves a linked portal's trigger, it is moved to the target, its
 * velocity is turned from this portal's frame into the target's, and any Player on it gets
 * Teleport. The target is flagged first, so the exit it later sees from the arriving object clears
 * the flag instead of sending the object back. Update scales the flash by the distance to the
 * player.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
  
    public Portal target;
    protected bool isBeingPortedTo;

    public AnimationCurve flashX;
    public AnimationCurve flashY;

    public Transform flash;

    public float inactiveTime = 0.5f;
    
    private Player player;

    private float timeSinceLastInteraction = 0f;

	// Use this for initialization
	void Start () {
        player = GameObject.FindObjectOfType(typeof(Player)) as Player;
	
	}
	
	// Update is called once per frame
	void Update () {

        if (flash != null)
        {
            float distance = Vector3.Distance(transform.position, player.transform.position);

            Vector3 newScale = Vector3.one;
            newScale.x = flashX.Evaluate(distance);
            newScale.y = flashY.Evaluate(distance);

            flash.localScale = newScale;
        }
	}

    void FixedUpdate()
    {
        timeSinceLastInteraction += Time.fixedDeltaTime;
    }

    public void OnTriggerExit(Collider other) 
    {
        if (target)
        {
            // This means we are being ported to the other portal
            if (isBeingPortedTo)
            {
                SetBeingPortedTo(false);
            }
            else
            {
                // play sfx
                if (SFXManager.Instance != null)
                {
                    SFXManager.Instance.PlayOneTime("Portal");
                }

                GameObject g = other.gameObject;

                if (g)
                {
					
                    if (g.transform && g.rigidbody)
                    {
                        // Notify the other portal that we'll be there shortly
                        target.SetBeingPortedTo(true);
						
                        // The start position is saved before the move because Player.Teleport
                        // takes both the start and end points.
                        Vector3 originalPosition = g.transform.position;
                        Vector3 targetPosition = target.transform.position;
						
                        // Teleport the other gameobject
                        g.transform.position = targetPosition;
						
                        // Retrieve the rigidbody's velocity in portal space
                        Vector3 portalSpaceVelocity = Quaternion.Inverse(transform.rotation) * g.rigidbody.velocity;
						
                        // Set the rigidbody's velocity in the space of the target portal
                        g.rigidbody.velocity = target.transform.rotation * portalSpaceVelocity;
						
						//Intensify player controller vars
						Player player = g.GetComponentInChildren(typeof(Player)) as Player;
						if(player != null)
						{
							player.Teleport(originalPosition, targetPosition, true);
						}
						
                    }
                    else
                    {	
                        Debug.LogWarning("[Portal]: The gameobject we try to port is not has no transform and/or rigid body");
                    }
					
                }
            }
        }
        else
        {
            // timeSinceLastInteraction grows in FixedUpdate and resets on each bounce, so with
            // inactiveTime 0.5 a second exit within half a second is ignored.
            if(timeSinceLastInteraction> inactiveTime)
            {
                timeSinceLastInteraction = 0f;
                Rigidbody body = other.attachedRigidbody;
                // Negating the whole velocity sends the body back the way it came.
                body.velocity = -body.velocity;
            }
        }
    }

    /// <summary>
    /// The sending portal calls this with true before moving the object here, and the next exit
    /// from this portal resets it to false.
    /// </summary>
    public void SetBeingPortedTo(bool portedTo)
    {
        isBeingPortedTo = portedTo;
    }
}
