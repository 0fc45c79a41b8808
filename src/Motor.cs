using UnityEngine;

/// <summary>
/// Turns the object about axis at speed degrees per second and starts the "Rotor" loop sound on
/// Start, after the level it replaces has gone with its own "Rotor".
/// </summary>
public class Motor : MonoBehaviour
{
    public Space space = Space.World;
    public Vector3 axis = Vector3.right;
    public float speed = 1f;

    void Start()
    {
        if (SFXManager.Instance != null)
        {
            SFXManager.Instance.PlaySound("Rotor");
        }
    }

    private void Update()
    {
        // Rotation stops while disabled, which is how Pauze works.
        this.transform.Rotate(this.axis, this.speed*Time.deltaTime, this.space);
    }

    void OnDisable()
    {
        // Disabling stops the sound, so pausing silences it; re-enabling does not start it again.
        SFXManager.Instance.StopSound("Rotor");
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
