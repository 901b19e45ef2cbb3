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
		/// Unlike ParticleAsteroid, Alpha rises by the full AlphaFactor on each call.
		/// </summary>
		public void Update() 
		{			
			Position += Direction;
			Alpha    += AlphaFactor;			
		}
	}
}
