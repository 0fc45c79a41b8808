/*
 * Pushes rigidbodies inside its trigger volume along its up axis and keeps its legacy particle
 * emitters matched to the area and the player. Start scales each emitter's emission by area width
 * and density, records each starting particle size, and fits each emitter to the bottom of the
 * area. Collider enters and exits keep the target list that FixedUpdate pushes while a body is
 * below maxSpeed. LateUpdate rescales particles when the player's Scale changes and passes the
 * area's viewport corners to the particle materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceArea : MonoBehaviour
{
    private const float maxSpeed=14;

    public float force = 15f;
    public float density = 0.2f;
    public float scaleFactor = 2f;
    public float emittorSize = 0.1f;

    public Transform[] forceParticleSystems;
    public AnimationCurve scaleCurve;
    public ForceMode forceMode;

    private List<Rigidbody> targets = new List<Rigidbody>();

    private Player player;
    private float cachedPlayerScale = 1f;

    private float[] initialMinSize;
    private float[] initialMaxSize;

    void Start()
    {
        if (forceParticleSystems.Length == 0)
        {
            Debug.LogWarning("ForceArea missing reference to particlesystem!", this);
        }
        else
        {
            // i counts only transforms that have an emitter, so the two size arrays are packed in
            // emitter order. UpdateParticleSystemScale walks the same list with the same skip to
            // read them back.
            int i = 0;
            initialMinSize = new float[forceParticleSystems.Length];
            initialMaxSize = new float[forceParticleSystems.Length];
            foreach (Transform ps in forceParticleSystems)
            {
                if (ps.particleEmitter != null)
                {
                    ParticleEmitter pEm = ps.particleEmitter;
                    // Emission scales with area width. At x scale 10 and density 0.2, an emitter
                    // set to 5 becomes 10 × 0.2 × 5 = 10.
                    pEm.minEmission = transform.localScale.x * density * ps.particleEmitter.minEmission;
                    pEm.maxEmission = transform.localScale.x * density * ps.particleEmitter.maxEmission;      
                    this.initialMinSize[i] = pEm.minSize;
                    this.initialMaxSize[i] = pEm.maxSize;

                    ++i;

                    InitializeEmittor(ps);

                }
            }
        }

        player = GameObject.FindObjectOfType(typeof(Player)) as Player;
    }

    private void InitializeEmittor(Transform particleSystemTransform)
    {
        Vector3 forceAreaWorldscale = transform.lossyScale;

        Vector3 pSysLocalScale = new Vector3(0.1f, 0.1f, 0.1f / forceAreaWorldscale.y);
        pSysLocalScale.y *= this.emittorSize;
        particleSystemTransform.localScale = pSysLocalScale;
        // A local y of -0.5 is the bottom edge of the area's unit box; adding half the emitter's
        // local z scale offsets it from that edge.
        particleSystemTransform.localPosition = new Vector3(0, -0.5f + (pSysLocalScale.z * 0.5f),0);

        ParticleEmitter emitter = particleSystemTransform.GetComponent<ParticleEmitter>();
        ParticleAnimator animator = particleSystemTransform.GetComponent<ParticleAnimator>();

        float energy;
        // Particle lifetime is the area height divided by the average forward speed times damping.
        // With y scale 6, local z velocity 2, random z 2 and damping 1, energy = 6 / ((2 + 1) × 1)
        // = 2 seconds for both min and max.
        energy = transform.localScale.y / ((emitter.localVelocity.z + (emitter.rndVelocity.z * 0.5f)) * animator.damping);
        emitter.minEnergy = emitter.maxEnergy = energy;
    }

    void OnTriggerEnter(Collider other)
    {
        // Bodies are added on every enter, so a body with several colliders is listed once for each
        // until they all exit; a collider with no rigidbody adds nothing.
        if (other.attachedRigidbody != null)
            targets.Add(other.attachedRigidbody);
    }

    void OnTriggerExit(Collider other)
    {
        // Each exit removes one entry, matching the one entry added per enter. An exiting collider
        // with no rigidbody passes null and finds nothing to remove.
        targets.Remove(other.attachedRigidbody);
    }

    private void FixedUpdate()
    {        
        // A body listed once for each of its colliders is pushed once.
        foreach (Rigidbody body in new HashSet<Rigidbody>(targets))
        {
            // A dead player gets no force; the other bodies still do.
            if (body.tag == "Player" && body.GetComponent<Player>().Died)
                continue;

            // Force is added only while the body moves slower than 14, which caps how fast the
            // area can accelerate it.
            if (body.velocity.magnitude < maxSpeed)
            {
                Vector3 f = transform.up * force;
                body.AddForce(f, forceMode);
            }
        }
    }

    Vector4 ViewToGraphics(Vector4 vec)
    {
        // Each component maps as (v - 0.5) × 2, so 0 becomes -1, 0.5 becomes 0 and 1 becomes 1,
        // turning viewport space into a -1 to 1 range.
        return (vec - Vector4.one * 0.5f) * 2;
    }

    void LateUpdate()
    {
        // Particle sizes are recomputed only when the player's Scale differs from the cached
        // value, not on every frame.
        if (cachedPlayerScale != player.Scale)
        {
            cachedPlayerScale = player.Scale;
            UpdateParticleSystemScale(player.Scale);
        }

        // The corners are this position ± half the local x and y scale, with no account taken of
        // rotation or parent scale.
        Vector3 TL = transform.position + new Vector3(-transform.localScale.x * 0.5f, transform.localScale.y * 0.5f);
        Vector3 BR = transform.position + new Vector3(transform.localScale.x * 0.5f, -transform.localScale.y * 0.5f);

        Vector4 TL_m = ViewToGraphics(Camera.main.WorldToViewportPoint(TL));
        Vector4 BR_m = ViewToGraphics(Camera.main.WorldToViewportPoint(BR));

        foreach (Transform pSys in forceParticleSystems)
        {
            ParticleRenderer pRenderer = pSys.GetComponent<ParticleRenderer>();
            // scaling area of effect from world coordinates to viewport coordinates
            if (pRenderer)
            {
                foreach (Material m in pRenderer.materials)
                {
                    m.SetVector("_TopLeft", TL_m);
                    m.SetVector("_BottomRight", BR_m);
                }
            }
        }
    }

    private void UpdateParticleSystemScale(float scale)
    {
        float scaleEvaluatePlayerScale = scaleCurve.Evaluate(player.Scale);
        int i = 0;
                foreach (Transform pSys in forceParticleSystems)
        {
            if (pSys.particleEmitter != null)
            {
                ParticleEmitter pEm = pSys.particleEmitter;
                // Size = initial size × (1 + curve value) × scaleFactor. With an initial size of
                // 0.5, a curve value of 0.5 and scaleFactor 2, size = 0.5 × 1.5 × 2 = 1.5.
                pEm.minSize = initialMinSize[i] * (1+scaleEvaluatePlayerScale) * this.scaleFactor;
                pEm.maxSize = initialMaxSize[i] * (1+scaleEvaluatePlayerScale) * this.scaleFactor;
                ++i;

            }
        }
    }
}
