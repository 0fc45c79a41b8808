using UnityEngine;

/// <summary>
/// Once the camera is more than 400 units past this cloud on x, the cloud jumps 600 units ahead.
/// </summary>
public class cloudscript : MonoBehaviour
{
	public Transform cam;

    // Use this for initialization
    void Start()
    {
		
    }

    // Update is called once per frame
    void Update()
    {
		if (cam.transform.position.x > transform.position.x + 400)
		{
			transform.position = new Vector3(transform.position.x + 600 , transform.position.y, transform.position.z);
		}
    }
}
