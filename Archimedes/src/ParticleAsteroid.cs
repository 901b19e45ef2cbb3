using Tron;
using DX = Microsoft.DirectX;

namespace Archimedes
{
	public partial struct ParticleAsteroid
	{
		/// <summary>
		/// Starts the particle afresh at the asteroid (Render places it at the asteroid's position
		/// less 9.5 on z), bright, drifting back along its trail; Render resets it once Alpha
		/// reaches 140 (dust) or 160 (rocks).
		/// </summary>
		public void Reset()
		{
			Position    = Engine.RandomVector3(-1.0f, 1.0f) + new DX.Vector3(0, 0, 9.5f);
			Direction   = Engine.RandomVector3(-0.02f, 0.02f, -0.02f, 0.02f, -0.15f, -0.05f);
			StartAlpha  = 0;
			Alpha       = StartAlpha;
			AlphaFactor = Engine.RandomFloat(5, 15);
		}
	}
}
