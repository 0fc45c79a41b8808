/*
 * Moves a rigidbody back and forth between two destinations, pausing timeOut seconds at each end
 * and playing the elevator sound while it travels. FixedUpdate always steps toward toDestination
 * along a smoothstep curve of currentTime. The Movement coroutine only swaps the endpoints, resets
 * currentTime and waits for FixedUpdate to push the time past travelTime. Before the first leg,
 * both endpoints are destination1, so the platform holds still there.
 */
using UnityEngine;
using System.Collections;

public class MovingPlatform : MonoBehaviour
{
    public Transform destination1;
    public Transform destination2;

    public float travelTime = 1f;

    private float currentTime;

    public float timeOut = 1f;

    private Vector3 fromDestination;
    private Vector3 toDestination;

    public string elevatorSound="Elevator";

    IEnumerator Start()
    {
        // Start uses destination1 before the null check in Movement, so a missing destination
        // fails here first.
        rigidbody.position = destination1.position;

        fromDestination = toDestination = rigidbody.position;
        
        StartCoroutine(Movement());

        yield return null;
    }


    IEnumerator Movement()
    {
        if (destination1 == null || destination2 == null)
        {
            Debug.LogWarning("Platform destinations missing", this);
            yield break;
        }

        while (enabled)
        {
            yield return new WaitForSeconds(timeOut);
            SFXManager.Instance.PlaySound(elevatorSound);

            fromDestination = destination1.position;
            toDestination = destination2.position;
            currentTime = 0;


            // This loop only waits, because FixedUpdate advances currentTime. Pauze disables the
            // component, which stops FixedUpdate, so the count and the platform halt here until
            // UnPauze.
            while (currentTime < travelTime)
            {
                yield return null;
            }

            SFXManager.Instance.StopSound(elevatorSound);
            yield return new WaitForSeconds(timeOut);
            SFXManager.Instance.PlaySound(elevatorSound);

            fromDestination = destination2.position;
            toDestination = destination1.position;
            currentTime = 0;

            while (currentTime < travelTime)
            {

                yield return null;
            }

            SFXManager.Instance.StopSound(elevatorSound);
        }

        yield break;

    }

    void FixedUpdate()
    {
        currentTime += Time.fixedDeltaTime;

        // t = currentTime / travelTime, so with a travelTime of 2 the platform is at t = 0.5 after
        // one second.
        Vector3 newPos = Util.SmoothStep(fromDestination, toDestination, currentTime / travelTime);
        
        rigidbody.MovePosition(newPos);
    }

    void OnDisable()
    {
        SFXManager.Instance.StopSound(elevatorSound);
    }

    public void Pauze()
    {
        this.enabled = false;
    }
    public void UnPauze()
    {
        this.enabled = true;
    }
}
