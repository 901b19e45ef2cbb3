/*
 * Plays the demo's final scene. A textured asteroid flies along a keyframed path into a planet
 * while billboarded dust and rock sprites trail it. After time 238 the planet is replaced by
 * tumbling shrapnel, two 400-sprite explosion clouds, a growing flash and a shockwave. All state
 * is static: Init must run once before Render, which is called every frame with the music time.
 * Render advances particles and explosion pieces by a fixed step per call, so their speed follows
 * the frame rate. Greeting panels fade in during the approach, and Exit turns the scene's light
 * back off.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Tron;
using DX = Microsoft.DirectX;
using Direct3D = Microsoft.DirectX.Direct3D;
using DInput = Microsoft.DirectX.DirectInput;
using Object = Tron.Object;

namespace Archimedes
{
	public partial struct ParticleAsteroid
	{		
		/// <summary>
		/// An offset from the asteroid rather than a world position: Render adds it to
		/// m_Asteroid.Position and moves it back 9.5 along z.
		/// </summary>
		public DX.Vector3 Position;
		public DX.Vector3 Direction;

		public float Steps;
		public float AlphaFactor;
		public float StartAlpha;
		/// <summary>
		/// Grows on each Update; Render regenerates the particle once it reaches 140 for dust or
		/// 160 for rocks.
		/// </summary>
		public float Alpha;		

		/// <summary>
		/// Advances one frame. Alpha rises by a fifth of AlphaFactor, e.g. a factor of 4 adds 0.8
		/// per frame, so from 0 a dust particle reaches its 140 limit after 175 frames, 7 seconds
		/// at the 25 fps cap.
		/// </summary>
		public void Update() 
		{			
			Position += Direction;
			Alpha    += AlphaFactor / 5;			
		}
	}

	public class Asteroid
	{
		/// <summary>
		/// Created disabled in Init and registered with the engine by name; Render switches it on
		/// every frame and Exit switches it off.
		/// </summary>
		private static PointLight      m_Light   = null;		

		/// <summary>
		/// Each dust and rock particle pairs by index with the sprite in the matching array below,
		/// so these lengths and the loop bounds in Init and Render, 250 and 160, must stay equal.
		/// </summary>
		private static ParticleAsteroid[] m_Dust  = new ParticleAsteroid[250];
		private static ParticleAsteroid[] m_Rocks = new ParticleAsteroid[160];

		private static Sprite[] m_SpriteDust  = new Sprite[250];
		private static Sprite[] m_SpriteRocks = new Sprite[160];

		private static SkyBox	m_SkyBox   = null;
		private static Model	m_Asteroid = null;
		private static Model	m_Planet   = null;

		/// <summary>
		/// Never drawn itself: only its Size and Position feed the planet's world matrix, placing
		/// the planet at z 100, where all explosion pieces start.
		/// </summary>
		private static Object	m_Planet01 = new Object();
		private static Camera	m_Camera   = null;
		
		private static Sprite[] m_ExplosionFire = new Sprite[400];
		private static Sprite[] m_ExplosionDust = new Sprite[400];
		private static Object[] m_PlanetRocks   = new Object[30];
		private static Sprite   m_ExplosionBlend = new Sprite();

		private static Sprite		m_ShockWave     = new Sprite();
		/// <summary>
		/// Scale factors that grow by 4.5 and 9 on every frame after time 238; nothing here resets
		/// them, so they depend on how many frames have passed.
		/// </summary>
		private static float   m_ExpBlendSize  = 10;
		private static float   m_ShockWaveSize = 10;

		/// <summary>
		/// Sized to the 800x600 screen for the end logo; the 256x256 panels below are faded in by
		/// RenderGreetings.
		/// </summary>
		private static Sprite2D  m_BlendLogo = new Sprite2D(800.0f,600.0f);
		private static Sprite2D  m_BlendGreetings = new Sprite2D(256.0f,256.0f);		
		private static Sprite2D  m_BlendSAC = new Sprite2D(256.0f,256.0f);
		private static Sprite2D  m_BlendCARNIVAL = new Sprite2D(256.0f,256.0f);
		private static Sprite2D  m_BlendSCOOPEX = new Sprite2D(256.0f,256.0f);
		private static Sprite2D  m_BlendFARBRAUSCH = new Sprite2D(256.0f,256.0f);
		private static Sprite2D  m_BlendRABENAUGE = new Sprite2D(256.0f,256.0f);
		private static Sprite2D  m_BlendPARADOX = new Sprite2D(256.0f,256.0f);
		private static Sprite2D  m_BlendMETALLVOTZE = new Sprite2D(256.0f,256.0f);

		/// <summary>
		/// Builds everything once: light, skybox, camera and asteroid paths, model transforms,
		/// particle pools with random sizes, and the explosion pieces with random directions and
		/// spins.
		/// </summary>
		public static void Init() 
		{
			m_Light                 = new PointLight();
			m_Light.Position        = new DX.Vector3( -70.0f, 0.0f, 80.0f );				
			m_Light.Attenuation1    = 0.0025f;
			m_Light.Diffuse         = Color.FromArgb(255,255,255);
			m_Light.Enable          = false;
			Engine.AddLight("ASTEROIDLIGHT", m_Light);			

			m_SkyBox                = new SkyBox();
			m_SkyBox.TextureList	= ResMan.GetTextureSequence("SKYBOX");

			m_Camera      = new Camera();
			// Must follow the camera creation, since the path is added to m_Camera.
			InitCameraPath();

			m_Asteroid    = ResMan.GetModel("ASTEROID01");
			m_Asteroid.Size = new DX.Vector3( 0.85f,0.85f,0.85f );
			m_Asteroid.Position = new DX.Vector3( 0.0f, 0.0f, 8.73f );
			// Must follow the model lookup, since the path is created on m_Asteroid.
			InitAsteroidPath();
			
			m_Planet      = ResMan.GetModel("PLANET");			
			m_Planet01 = new Object();
			m_Planet01.Size = new DX.Vector3( 4.0f, 4.0f, 4.0f );
			m_Planet01.Position = new DX.Vector3( 0.0f, 0.0f, 100.0f );
	
			//
			// init dust particles
			//
			for(int i = 0;i < 250;i++)
			{
				float tmpSize = Engine.RandomFloat(1.5f,1.8f);

				m_Dust[i] = new ParticleAsteroid();
				// Reset gives the particle's starting values; the sprite size is rolled separately
				// and re-rolled whenever Render regenerates the particle.
				m_Dust[i].Reset();

				m_SpriteDust[i] = new Sprite();
				m_SpriteDust[i].Texture     = RandomTexture();
				m_SpriteDust[i].Size        = new DX.Vector3(tmpSize,tmpSize,tmpSize);
			}	
			//
			// init rocks
			//	
			for(int i = 0;i < 160;i++)
			{
				float tmpSize = Engine.RandomFloat(1.4f,1.6f);

				m_Rocks[i] = new ParticleAsteroid();
				m_Rocks[i].Reset();

				m_SpriteRocks[i] = new Sprite();
				m_SpriteRocks[i].Texture     = ResMan.GetTexture("STAR02");
				m_SpriteRocks[i].Size        = new DX.Vector3(tmpSize,tmpSize,tmpSize);
			}													
			//
			// init explosion
			//
			for(int i = 0;i < 400;i++)
			{
				float tmpSize = Engine.RandomFloat(0.6f,1.2f);

				m_ExplosionFire[i] = new Sprite();	
				m_ExplosionDust[i] = new Sprite();

				m_ExplosionFire[i].Texture     = ResMan.GetTexture("STAR04");
				// Direction is added to Position once per frame after time 238, so a component of
				// 0.3 moves a piece 7.5 units per second at 25 fps.
				m_ExplosionFire[i].Direction   = new DX.Vector3( 
					Engine.RandomFloat(-0.3f,0.3f), 
					Engine.RandomFloat(-0.3f,0.3f), 
					Engine.RandomFloat(-0.3f,0.3f) );
			
				m_ExplosionFire[i].Position    = new DX.Vector3( 0.0f, 0.0f, 100.0f );
			
				// Theta scales the spin: the piece turns Theta*time*80 degrees about Z, so its
				// sign sets the direction of turn.
				m_ExplosionFire[i].Theta       = Engine.RandomFloat(-1.0f,1.0f);
				m_ExplosionFire[i].Size        = new DX.Vector3(tmpSize,tmpSize,tmpSize);				

				m_ExplosionDust[i].Texture     = ResMan.GetTexture("STAR03");
				m_ExplosionDust[i].Direction   = new DX.Vector3( 
					Engine.RandomFloat(-0.3f,0.3f), 
					Engine.RandomFloat(-0.3f,0.3f), 
					Engine.RandomFloat(-0.3f,0.3f) );
			
				m_ExplosionDust[i].Position    = new DX.Vector3( 0.0f, 0.0f, 100.0f );
			
				m_ExplosionDust[i].Theta       = Engine.RandomFloat(-1.0f,1.0f);
				m_ExplosionDust[i].Size        = new DX.Vector3(tmpSize,tmpSize,tmpSize);				
			}		
			//
			// init planet rocks
			//
			for(int i = 0;i < 30;i++)
			{
				// A scale applied directly to the asteroid model when each shrapnel piece is
				// drawn.
				float tmpSize = Engine.RandomFloat(1.02f,1.05f);

				m_PlanetRocks[i] = new Object();
				m_PlanetRocks[i].Size        = new DX.Vector3(tmpSize,tmpSize,tmpSize);
				m_PlanetRocks[i].Direction   = new DX.Vector3( 
					Engine.RandomFloat(-0.15f,0.15f), 
					Engine.RandomFloat(-0.15f,0.15f), 
					Engine.RandomFloat(-0.15f,0.15f) );
				m_PlanetRocks[i].Theta       = Engine.RandomFloat(-1.0f,1.0f);
				m_PlanetRocks[i].Position    = new DX.Vector3( 0.0f, 0.0f, 100.0f );				
			}																						
			//
			// explosion blend
			//
			m_ExplosionBlend.Texture     = ResMan.GetTexture("EXPBLEND");
			// The flash and the shockwave share the planet centre; only their scale changes over
			// time.
			m_ExplosionBlend.Position    = new DX.Vector3( 0.0f, 0.0f, 100.0f );

			//
			// shockwave
			//
			m_ShockWave.Texture		     = ResMan.GetTexture("SHOCKWAVE");
			m_ShockWave.Position	     = new DX.Vector3( 0.0f, 0.0f, 100.0f );
			
			//
			// blend end
			//
			m_BlendLogo.Texture			 = ResMan.GetTexture("LOGOEND");

			m_BlendGreetings.Texture     = ResMan.GetTexture("GREETINGS");
			
			m_BlendSAC.Texture			 = ResMan.GetTexture("SAC");
			m_BlendCARNIVAL.Texture		 = ResMan.GetTexture("CARNIVAL");
			m_BlendSCOOPEX.Texture		 = ResMan.GetTexture("SCOOPEX");
			m_BlendFARBRAUSCH.Texture	 = ResMan.GetTexture("FARBRAUSCH");
			m_BlendRABENAUGE.Texture	 = ResMan.GetTexture("RABENAUGE");
			m_BlendPARADOX.Texture		 = ResMan.GetTexture("PARADOX");
			m_BlendMETALLVOTZE.Texture	 = ResMan.GetTexture("METALLVOTZE");
		}

		/// <summary>
		/// Returns one of two fog textures for case 0 or 1 of Engine.RandomInt(0, 2); any other
		/// value gives null.
		/// </summary>
		static Direct3D.Texture RandomTexture()
		{
			int rnd = Engine.RandomInt( 0, 2 );

			switch( rnd )
			{
				case 0: return ResMan.GetTexture("NEBEL01");
				case 1: return ResMan.GetTexture("NEBEL07");
			}

			return null;
		}		

		/// <summary>
		/// Chooses between two star textures in the same way as RandomTexture.
		/// </summary>
		static Direct3D.Texture RandomTextureExplosion()
		{
			int rnd = Engine.RandomInt( 0, 2 );

			switch( rnd )
			{
				case 0: return ResMan.GetTexture("STAR03");
				case 1: return ResMan.GetTexture("STAR02");
			}

			return null;
		}				

		/// <summary>
		/// Draws one full frame, from BeginScene to EndScene, for the given music time. The two
		/// branches split at 238 and never both run, and every moving part advances once per call
		/// rather than per unit of time.
		/// </summary>
		public static void Render(float time)
		{
			Engine.BeginScene(Color.Black);				

			// Enabled here instead of in Init so other scenes render without it; Exit disables it
			// again.
			m_Light.Enable          = true;			
			Engine.SetupLights();			

			// The view comes from camera PATH01, keyed from 190 to 238.
			Camera cam = m_Camera.FollowPath( time, "PATH01" );
			Engine.SetupCamera( cam );																
			// No filtering for the skybox; the objects after it switch to trilinear.
			Engine.SetFilterNone(0);				

			m_SkyBox.Render();			
			//
			// - asteroid with planet -
			//

			if( time <= 238 )
			{								
				//
				// asteroid
				//
				Engine.SetFilterTrilinear(0);													
				Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("ASTEROID02") );
				// Spins the asteroid time*12 degrees about Z and time*8 about Y, e.g. 2400 and
				// 1600 degrees at time 200. Because this comes before the path matrix, it turns in
				// place while the path moves it from z 8.73 toward 97.5.
				m_Asteroid.World      = DX.Matrix.RotationZ( Engine.DegToRad(time * 12 ) ) * 
					                    DX.Matrix.RotationY( Engine.DegToRad(time *  8 ) ) * 
									    m_Asteroid.FollowPath( time, "PATH01" );			

				m_Asteroid.Render( time, true );												
				//
				// planet
				//
				Direct3D.Material m = new Direct3D.Material();

				m.Diffuse = Color.White;
				m.Ambient = Color.White;
				m.Emissive = Color.Black;
				m.Specular = Color.Black;

				Engine.DeviceD3D.Material = m;

				Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("PLANET01") );
				m_Planet.World = DX.Matrix.Scaling(m_Planet01.Size)  *
								 DX.Matrix.Translation(m_Planet01.Position);
				m_Planet.Render( time, false );

				//
				// alphablended 
				//
				Engine.EnableAlphablending(Direct3D.Blend.SourceColor,Direct3D.Blend.BlendFactor);
			
				Engine.SetFilterTrilinear(0);

				// Greetings are drawn with blending on, between the solid planet and its shell.
				RenderGreetings(time);

				//
				// planet
				//								
				m.Diffuse = Color.FromArgb(110,110,110);
				m.Ambient = Color.Black;
				m.Emissive = Color.FromArgb(0,0,0);
				m.Specular = Color.FromArgb(0,0,0);				
				Engine.DeviceD3D.Material = m;

				Engine.DeviceD3D.SetTexture(0,null);				
				// A second untextured, grey pass at 4.06 instead of 4.0 draws a slightly larger
				// blended shell around the planet.
				m_Planet.World = DX.Matrix.Scaling(4.06f,4.06f,4.06f) *
								 DX.Matrix.Translation(m_Planet01.Position);
				m_Planet.Render( time, false );
				//
				// render dust
				//
				for(int i = 0;i < 250;i++)
				{
					// regenerate particle
					if( m_Dust[i].Alpha >= 140 )
					{
						m_Dust[i].Reset();

						float tmpSize = Engine.RandomFloat(1.5f,1.8f);
						m_SpriteDust[i].Size        = new DX.Vector3(tmpSize,tmpSize,tmpSize);
					}
			
					m_SpriteDust[i].Alpha   = m_Dust[i].Alpha;
					// Scale, then a billboard rotation facing along the camera direction, then a
					// move to the asteroid position plus the particle offset, pulled back 9.5
					// along z.
					m_SpriteDust[i].World   = DX.Matrix.Scaling(m_SpriteDust[i].Size) * m_SpriteDust[i].LookAt(Engine.ActiveCamera.Position-Engine.ActiveCamera.LookAt) * DX.Matrix.Translation( m_Asteroid.Position + m_Dust[i].Position - new DX.Vector3(0,0,9.5f));			
					m_SpriteDust[i].Render(time);			

					// Update runs after drawing, so each frame shows the alpha the particle had
					// when the frame began.
					m_Dust[i].Update();
				}
				//
				// render rocks
				//
				for(int i = 0;i < 160;i++)
				{
					// regenerate particle
					if( m_Rocks[i].Alpha >= 160 )
					{
						m_Rocks[i].Reset();

						float tmpSize = Engine.RandomFloat(1.4f,1.6f);
						m_SpriteRocks[i].Size        = new DX.Vector3(tmpSize,tmpSize,tmpSize);
					}
			
					m_SpriteRocks[i].Alpha   = m_Rocks[i].Alpha;
					m_SpriteRocks[i].World   = DX.Matrix.Scaling(m_SpriteRocks[i].Size) * m_SpriteRocks[i].LookAt(Engine.ActiveCamera.Position-Engine.ActiveCamera.LookAt) * DX.Matrix.Translation( m_Asteroid.Position + m_Rocks[i].Position - new DX.Vector3(0,0,9.5f) );			
					m_SpriteRocks[i].Render(time);			

					m_Rocks[i].Update();
				}	
				
				Engine.DisableAlphaBlending();				
			}
			//
			// - planet explodes -
			//
			if( time > 238 )
			{
				//
				// planet shrapnel
				//
				Engine.SetFilterTrilinear(0);
				for(int i = 0;i < 30;i++)
				{							
					// The asteroid model and its World matrix are reused for all 30 pieces, so
					// each piece must set World right before its own Render.
					Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("ASTEROID01") );
					// Moves by its fixed Direction each frame; e.g. 0.15 per frame is 3.75 units
					// per second at 25 fps.
					m_PlanetRocks[i].Position += m_PlanetRocks[i].Direction;

					m_Asteroid.World      = DX.Matrix.Scaling(m_PlanetRocks[i].Size) * 
						                    DX.Matrix.RotationZ( Engine.DegToRad(m_PlanetRocks[i].Theta * time * 80) ) * 
											DX.Matrix.Translation(m_PlanetRocks[i].Position);			

					m_Asteroid.Render( time, false );	
				}				
				
				Engine.EnableAlphablending(Direct3D.Blend.SourceColor,Direct3D.Blend.BlendFactor);						
				Engine.SetFilterTrilinear(0);	

				// The end logo starts its fade at 250, ten time units before Demo stops the loop
				// at 260.
				if( time >= 250.0f )
				{
					m_BlendLogo.FadeStayStill = 100;
					m_BlendLogo.FadeDuration  = 3;
					m_BlendLogo.Fade(time);
				}
				//
				// explosion
				//
				for(int i = 0;i < 400;i++)
				{										
					// Fire and dust pieces both start at the planet centre and fly outward along
					// their own random directions, spinning about Z before the billboard rotation.
					m_ExplosionFire[i].Position += m_ExplosionFire[i].Direction;

					m_ExplosionFire[i].World      = DX.Matrix.Scaling(m_ExplosionFire[i].Size) * 
						                            DX.Matrix.RotationZ( Engine.DegToRad(m_ExplosionFire[i].Theta * time * 80) ) *
													m_ExplosionFire[i].LookAt(Engine.ActiveCamera.Position-Engine.ActiveCamera.LookAt) * 
					                                DX.Matrix.Translation(m_ExplosionFire[i].Position);			
					m_ExplosionFire[i].Render( time );					
								
					m_ExplosionDust[i].Position += m_ExplosionDust[i].Direction;

					m_ExplosionDust[i].World      = DX.Matrix.Scaling(m_ExplosionDust[i].Size) * 
						                            DX.Matrix.RotationZ( Engine.DegToRad(m_ExplosionDust[i].Theta * time * 80) ) *
													m_ExplosionDust[i].LookAt(Engine.ActiveCamera.Position-Engine.ActiveCamera.LookAt) * 
					                                DX.Matrix.Translation(m_ExplosionDust[i].Position);			
					m_ExplosionDust[i].Render( time );										
				}
				//
				// explosion blend
				//
				m_ExpBlendSize  += 4.5f;
				m_ShockWaveSize += 9;
			
				m_ExplosionBlend.World = DX.Matrix.Scaling( m_ExpBlendSize, m_ExpBlendSize, m_ExpBlendSize ) * 
									     m_ExplosionBlend.LookAt(Engine.ActiveCamera.Position-Engine.ActiveCamera.LookAt) * 
	                                     DX.Matrix.Translation(m_ExplosionBlend.Position);			
				m_ExplosionBlend.Render( time );					
				//
				// shockwave
				//
				m_ShockWave.World = DX.Matrix.Scaling( m_ShockWaveSize, m_ShockWaveSize, m_ShockWaveSize ) * 
									DX.Matrix.RotationX( Engine.DegToRad(90) ) *
	                                DX.Matrix.Translation(m_ShockWave.Position);			
				m_ShockWave.Render( time );								

				Engine.DisableAlphaBlending();		
			}					

			Engine.EndScene( EndSceneFlags.None );			
		}

		/// <summary>
		/// Shows timed 2D fades. The large panel sits at (20,10) from 194 to 224. Seven smaller
		/// panels follow one another at (500,340), each for 3 time units with 0.1 gaps, the last
		/// for 4, from 199 to 221.6. A panel reaches Fade only while time is inside its window, and
		/// its fade settings are rewritten on every call.
		/// </summary>
		public static void RenderGreetings(float time)
		{
			if( (time >= 194) && (time < 224) )
			{
				m_BlendGreetings.FadeOut = true;
				m_BlendGreetings.FadeStayStill = 20;
				m_BlendGreetings.FadeDuration  = 5;
				m_BlendGreetings.Position = new DX.Vector2( 20,10 );
				m_BlendGreetings.Fade(time);
			}
			
			if( (time >= 199) && (time < 202) )
			{
				m_BlendSAC.FadeOut = true;
				m_BlendSAC.FadeStayStill= 1;
				m_BlendSAC.FadeDuration  = 1;
				m_BlendSAC.Position = new DX.Vector2( 500, 340 );
				m_BlendSAC.Fade(time);
			}
			if( (time >= 202.1f) && (time < 205.1f) )
			{
				m_BlendCARNIVAL.FadeOut = true;
				m_BlendCARNIVAL.FadeStayStill= 1;
				m_BlendCARNIVAL.FadeDuration  = 1;
				m_BlendCARNIVAL.Position = new DX.Vector2( 500, 340 );
				m_BlendCARNIVAL.Fade(time);
			}
			if( (time >= 205.2f) && (time < 208.2f) )
			{
				m_BlendSCOOPEX.FadeOut = true;
				m_BlendSCOOPEX.FadeStayStill= 1;
				m_BlendSCOOPEX.FadeDuration  = 1;
				m_BlendSCOOPEX.Position = new DX.Vector2( 500, 340 );
				m_BlendSCOOPEX.Fade(time);
			}
			if( (time >= 208.3f) && (time < 211.3f) )
			{
				m_BlendRABENAUGE.FadeOut = true;
				m_BlendRABENAUGE.FadeStayStill= 1;
				m_BlendRABENAUGE.FadeDuration  = 1;
				m_BlendRABENAUGE.Position = new DX.Vector2( 500, 340 );
				m_BlendRABENAUGE.Fade(time);
			}
			if( (time >= 211.4f) && (time < 214.4f) )
			{
				m_BlendFARBRAUSCH.FadeOut = true;
				m_BlendFARBRAUSCH.FadeStayStill= 1;
				m_BlendFARBRAUSCH.FadeDuration  = 1;
				m_BlendFARBRAUSCH.Position = new DX.Vector2( 500, 340 );
				m_BlendFARBRAUSCH.Fade(time);
			}
			if( (time >= 214.5f) && (time < 217.5f) )
			{
				m_BlendPARADOX.FadeOut = true;
				m_BlendPARADOX.FadeStayStill= 1;
				m_BlendPARADOX.FadeDuration  = 1;
				m_BlendPARADOX.Position = new DX.Vector2( 500, 340 );
				m_BlendPARADOX.Fade(time);
			}
			if( (time >= 217.6f) && (time < 221.6f) )
			{
				m_BlendMETALLVOTZE.FadeOut = true;
				m_BlendMETALLVOTZE.FadeStayStill= 1;
				m_BlendMETALLVOTZE.FadeDuration  = 1;
				m_BlendMETALLVOTZE.Position = new DX.Vector2( 500, 340 );
				m_BlendMETALLVOTZE.Fade(time);
			}
		}

		/// <summary>
		/// Turns off the light that Render enables every frame.
		/// </summary>
		public static void Exit()
		{
			m_Light.Enable = false;
		}

		/// <summary>
		/// Builds camera PATH01: a curve from 190 to 237, then straight keys at 237 and 238. One
		/// KeyFrame is edited between adds and passed as kc.Clone(). Fields not reassigned carry
		/// over, e.g. the curve's LookAtEnd (0,0,90) stays in the key at 237.
		/// </summary>
		static void InitCameraPath()
		{
			KeyFrame kc = new KeyFrame();
	
			//
			// camera path
			//		
			m_Camera.CreatePath("PATH01");

			// A curve segment from P1 to P4 starting at 190 and lasting 47, ending at 237.
			kc.Type      = KeyFrame.CURVE_TYPE;
			kc.Time      = 190;
			kc.CurveRunTime = 47;
			kc.LookAtStart  = new DX.Vector3( 0,0,100 );
			kc.LookAtEnd    = new DX.Vector3( 0,0,90 );
			kc.P1       = new DX.Vector3(-10.5f,1.2f,2);
			kc.P2       = new DX.Vector3( 30,-10.0f,0 );
			kc.P3       = new DX.Vector3( 30,-3.0f,115 );
			kc.P4       = new DX.Vector3( -12,12.0f,110 );
			
			m_Camera.AddKeyFrame( "PATH01", kc.Clone() );

			kc.Type      = KeyFrame.NORMAL_TYPE;
			// 190 + 47 = 237, where the curve ends.
			kc.Time      = kc.Time + kc.CurveRunTime;
			kc.LookAtStart  = new DX.Vector3( 0,0,90 );						
			kc.Translation       = new DX.Vector3(-12,11.0f,110);
			m_Camera.AddKeyFrame( "PATH01", kc.Clone() );

			kc.Type      = KeyFrame.NORMAL_TYPE;
			// 238 is also where Render switches to the explosion; this key places the camera at
			// (0,10,-60).
			kc.Time      = kc.Time + 1;
			kc.LookAtEnd    = new DX.Vector3( 0,0,90 );
			kc.Translation       = new DX.Vector3(0,10.0f,-60);
			m_Camera.AddKeyFrame( "PATH01", kc.Clone() );
		}

		/// <summary>
		/// Straight keys move the asteroid from z 8.73 at 190 to z 97.5 at 239, about 1.81 units
		/// per time unit, bringing it near the planet centre at z 100 as Render switches to the
		/// explosion after 238.
		/// </summary>
		public static void InitAsteroidPath()
		{
			KeyFrame kc = new KeyFrame();

			m_Asteroid.CreatePath("PATH01");

			kc.Type	      = KeyFrameType.Straight;
			kc.Time       = 190;
			kc.RotationZ  =  0;
			kc.RotationY  =  0;
			kc.Translation   = new DX.Vector3(0,0,8.73f);
			m_Asteroid.AddKeyFrame( "PATH01", kc.Clone() );

			kc.Type       = KeyFrameType.Straight;
			kc.Time       = kc.Time + 49;
			kc.RotationZ  =  0;
			kc.RotationY  =  0;
			kc.Translation   = new DX.Vector3(0,0,97.5f);
			m_Asteroid.AddKeyFrame( "PATH01", kc.Clone() );
		}
	}

}
