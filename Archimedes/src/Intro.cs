/*
 * Holds an intro screen: a static 800 by 600 sprite gets its texture from the resource manager in
 * Init, and Render draws each frame cleared to black through the engine's active camera.
 */
using System.Drawing;

using Tron;

namespace Archimedes
{
	public class Intro
	{
		private static Tron.Sprite2D	m_Blend	= new Sprite2D( 800.0f, 600.0f );
		public static void Init()
		{
			// The sprite has no texture until Init runs.
			m_Blend.Texture	= Tron.ResMan.GetTexture( "ARCHIMEDES" );
		}
		
		
		public static void Render( float time )
		{
			Tron.Engine.BeginScene( Color.Black );
			Tron.Engine.SetupCamera( Tron.Engine.ActiveCamera );
			Tron.Engine.EnableAlphablending( Microsoft.DirectX.Direct3D.Blend.SourceColor, Microsoft.DirectX.Direct3D.Blend.InverseSourceColor );
			Tron.Engine.DisableAlphaBlending();
			Tron.Engine.EndScene( Tron.EndSceneFlags.None );
		}
		
		
		public static void Exit()
		{
		}
	}
}
