/*
 * Loads the scene with the next build index additively in the background while spinning an icon,
 * then lets that scene activate and removes itself. Start schedules LoadLevel half a second later,
 * which starts the Load coroutine. Update polls the AsyncOperation that Load stores.
 */
using UnityEngine;
using System.Collections;


public class LoadingBar : MonoBehaviour {

 	public GameObject iconObject;
	public float delay = 1f;
	public float rotationSpeed = 30f;
	
	private AsyncOperation async;
	private bool canActivate;
	private bool done;


	//----------------------------------------------------------------------------
	void Start() {

		Invoke("LoadLevel", .5f);
	}

	//----------------------------------------------------------------------------
	public void LoadLevel() {

		Debug.Log ("Initiating loading...");
		StartCoroutine("Load");
	}

	//----------------------------------------------------------------------------
	IEnumerator Load() {

		Debug.Log ("Load Called");
   		async = Application.LoadLevelAdditiveAsync((Application.loadedLevel + 1));
    	// With activation held back, progress stops at 0.9, so Update's check at 0.9 marks the
    	// point where only activation remains.
    	async.allowSceneActivation = false;
        yield return async;
	}

	//----------------------------------------------------------------------------
    public void ActivateScene() {

    	Debug.Log ("Activating Scene..");
        async.allowSceneActivation = true;
        Destroy(gameObject);
    }


    //----------------------------------------------------------------------------
    void Update() {

        if (async != null && async.progress >= 0.9f) {

            canActivate = true;
        }

        // The done flag makes ActivateScene run at most once.
        if (canActivate && !done) {

            ActivateScene();
            canActivate = false;
            done = true;
        }

		RotateIcon(rotationSpeed);
    }
	

	//----------------------------------------------------------------------------
	void RotateIcon(float speed) {
		
		// Speed is in degrees per second, scaled by frame time.
		iconObject.transform.Rotate(Vector3.back * speed * Time.deltaTime);
	}


	//----------------------------------------------------------------------------
	private static float Truncate(float value, int digits) {
		
		// For example, value 3.14159 with 2 digits gives 314.159, truncated to 314, then divided
		// back to 3.14.
		double mult = Mathf.Pow(10.0f, digits);
		double result = System.Math.Truncate(mult * value) / mult;
		
		return (float) result;
	}


}
