using Tron;
using Direct3D = Microsoft.DirectX.Direct3D;
using DX       = Microsoft.DirectX;

namespace Archimedes
{
	public struct Particle
	{		
		public DX.Vector3 Position;
		public DX.Vector3 Direction;

		public float Steps;
		public float AlphaFactor;
		public float StartAlpha;
		public float Alpha;		

		/// <summary>
		/// Starts the particle afresh ahead of the FogWarp camera at x 2.5: it drifts toward the
		/// camera and darkens from a random start alpha until Render resets it at 255.
		/// </summary>
		public void Reset()
		{
			Position    = new DX.Vector3(Engine.RandomFloat(1.0f, 4.0f), Engine.RandomFloat(-1.0f, 1.0f), Engine.RandomFloat(2.0f, 10.0f));
			Direction   = new DX.Vector3(0, 0, Engine.RandomFloat(-0.08f, -0.02f));
			StartAlpha  = Engine.RandomFloat(0, 128);
			Alpha       = StartAlpha;
			AlphaFactor = Engine.RandomFloat(2, 6);
		}

		/// <summary>
		/// Unlike ParticleAsteroid, Alpha rises by the full AlphaFactor on each call.
		/// </summary>
		public void Update() 
		{			
			Position += Direction;
			Alpha    += AlphaFactor;			
		}
	}
}
