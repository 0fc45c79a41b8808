// Stand-in for the Unity engine's scripting API: particle systems and the legacy emitter, animator and renderer; values are kept, nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		/// <summary>How many particles Emit was asked for in all.</summary>
		public int emitted;
		public bool isPlaying;
		public bool enableEmission = true;
		public float emissionRate = 10;
		public float startLifetime = 5;

		public void Emit(int count) { emitted += count; }

		public void Play(bool withChildren = true)
		{
			isPlaying = true;
			if (withChildren)
				foreach (ParticleSystem system in gameObject.GetComponentsInChildren<ParticleSystem>())
					system.isPlaying = true;
		}
	}

	public class ParticleEmitter : Component
	{
		public float minEmission = 50;
		public float maxEmission = 50;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public float minEnergy = 3;
		public float maxEnergy = 3;
		public Vector3 localVelocity;
		public Vector3 rndVelocity;
	}

	public class ParticleAnimator : Component
	{
		public float damping = 1;
	}

	public class ParticleRenderer : Component
	{
		public Material[] materials = new Material[0];
	}
}
