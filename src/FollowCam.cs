/*
 * Drives an orthographic camera through three chained coroutines. The camera waits up to
 * idleDuration seconds while input stays idle, eases from its start position and size onto the
 * player over one second, and then follows the player every frame. In both later phases the target
 * size is defaultSize × scaleMultiplier × the player's x scale, so a larger player widens the
 * view. The camera keeps its own z throughout. Awake finds the player and adds the CameraShaker
 * that End looks up on the main camera.
 */
using UnityEngine;
using System.Collections;

public class FollowCam : MonoBehaviour
{
    private Player player;

    public float idleDuration = 3f;
    private float focusDuration = 1f;

    public float defaultDamping = 5f;
    public float sizeDamping = 8f;

    public float defaultSize = 10f;
    public float scaleMultiplier = 0.8f;

    public float velocityMultiplier = 0.4f;
    private float currentDamping = 1f;

    void Awake()
    {
		player = (Player) GameObject.FindObjectOfType(typeof(Player));
        gameObject.AddComponent<CameraShaker>();
    }

    void Start()
    {
        StartCoroutine(Idle());
    }
    
    IEnumerator Idle()
    {
        float time = 0f;
        // The wait ends early as soon as InputManager stops reporting idle, so any input starts
        // the focus phase at once.
        while (time < idleDuration && iO.InputManager.Instance.Idle)
        {
            yield return null;
            time += Time.deltaTime;
        }
        StartCoroutine(Focus());
    }

    IEnumerator Focus()
    {
        float time = 0f;

        float startCamSize = camera.orthographicSize;
        Vector3 startPos = transform.position;

        while (time < focusDuration)
        {
            float t = time / focusDuration;

            Vector3 targetpos = player.transform.position; targetpos.z = startPos.z;
            transform.position = Util.SmoothStep(startPos, targetpos, t);

            float targetsize = defaultSize * scaleMultiplier * player.transform.localScale.x;
            camera.orthographicSize = Mathf.SmoothStep(startCamSize, targetsize, t);

            yield return null;
            time += Time.deltaTime;
        }
        StartCoroutine(Follow());
    }

    IEnumerator Follow()
    {
        while (enabled)
        {
            Vector3 targetpos = player.transform.position; targetpos.z = transform.position.z;
            Vector3 currentPos = transform.position;
            // The Lerp factor is damping × frame time, so each frame closes that fraction of the
            // remaining gap instead of moving a fixed distance.
            transform.position = Vector3.Lerp(currentPos, targetpos, currentDamping * Time.deltaTime);

            float targetsize = defaultSize * scaleMultiplier * player.transform.localScale.x;
            camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, targetsize, sizeDamping * Time.deltaTime);

            // Damping grows with the log of the squared speed. At speed 10, sqrMagnitude is 100
            // and log10 gives 2, so 5 × 2 × 0.4 = 4. Slow or zero speed gives a value below 1 or a
            // negative log, which Max clamps to 1.
            currentDamping = Mathf.Max(1f, defaultDamping * Mathf.Log10(player.rigidbody.velocity.sqrMagnitude) * velocityMultiplier);

            yield return null;
        }
    }
}
