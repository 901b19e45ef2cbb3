/*
 * Builds and draws one timed scene: a skybox, several spiral clouds of billboard dust, a nebula
 * and three spinning rings, with 2D title, credit and interface images faded in and out over them.
 * Init must run once first; it creates the light, skybox and camera, lays out the camera path and
 * loads every texture into the static sprites. Render is then called each frame with the scene
 * time in seconds, and that time drives the camera path, every fade window and every rotation.
 * Exit switches the shared light off again. All state is static, so there is one shared instance
 * of the scene.
 */
namespace Archimedes
{
	using System;
	using System.Drawing;

	using Tron;
	using Math = System.Math;

	public class Universe
	{
		/// <summary>
		/// Dust billboards split by index into groups that Init sizes and Render animates
		/// separately: 0-119, 120-239, 380-499 and 500-619 follow exponential spirals, 240-359 a
		/// linear spiral and 360-379 an unwinding one. Render draws every index once per frame.
		/// </summary>
		private static Sprite[] m_Dust = new Sprite[620];

		private static Sprite m_TechCircle01 = new Sprite();
		private static Sprite m_TechCircle02 = new Sprite();
		private static Sprite m_TechCircle03 = new Sprite();
		private static Sprite m_Nebula = new Sprite();

		private static PointLight m_Light = null;
		private static SkyBox m_SkyBox = null;
		private static Camera m_Camera = null;

		/// <summary>
		/// Overlay images with their pixel sizes; each gets a texture in Init and a fade window in
		/// Render, RenderCredits or RenderInterface.
		/// </summary>
		private static Sprite2D m_BlendArchimedes = new Sprite2D(800f, 600f);
		private static Sprite2D m_BlendWhite = new Sprite2D(800f, 600f);
		private static Sprite2D m_BlendLogo = new Sprite2D(800f, 600f);
		private static Sprite2D m_BlendCode = new Sprite2D(256f, 256f);
		private static Sprite2D m_BlendGFX = new Sprite2D(256f, 256f);
		private static Sprite2D m_BlendSFX = new Sprite2D(256f, 256f);
		private static Sprite2D m_BlendEvoke = new Sprite2D(256f, 256f);
		private static Sprite2D m_BlendInterface = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile11 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile12 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile13 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile14 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile21 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile22 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile23 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile24 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile31 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile32 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile33 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile34 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile41 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile42 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile43 = new Sprite2D(512f, 512f);
		private static Sprite2D m_BlendZeile44 = new Sprite2D(512f, 512f);

		/// <summary>
		/// Must run before Render or Exit, which dereference m_Light, m_SkyBox and m_Camera while
		/// they are still null. Calling it again builds new objects and registers the light again
		/// under the same name.
		/// </summary>
		public static void Init()
		{
			m_Light = new PointLight();

			// The light is registered switched off; Render turns it on each frame and Exit turns
			// it off.
			m_Light.Enable = false;

			Engine.AddLight("UNIVERSELIGHT", m_Light);

			m_SkyBox = new SkyBox();

			m_SkyBox.TextureList = ResMan.GetTextureSequence("SKYBOX");

			m_Camera = new Camera();

			// Needs m_Camera from the line above, because the path is created on that camera.
			InitPathes();

			// Each dust sprite takes its texture from RandomTexture, so the clouds can differ from
			// run to run.
			for (int i = 0; i < 120; i++)
			{
				m_Dust[i] = new Sprite();
				m_Dust[i].Texture = RandomTexture();
				m_Dust[i].Size = new Microsoft.DirectX.Vector3(2f, 2f, 2f);
			}
			for (int i = 120; i < 240; i++)
			{
				m_Dust[i] = new Sprite();
				m_Dust[i].Texture = RandomTexture();
				m_Dust[i].Size = new Microsoft.DirectX.Vector3(1f, 1f, 1f);
			}
			for (int i = 240; i < 360; i++)
			{
				m_Dust[i] = new Sprite();
				m_Dust[i].Texture = RandomTexture();
				m_Dust[i].Size = new Microsoft.DirectX.Vector3(0.5f, 0.5f, 0.5f);
			}
			// Indices 360 to 619 keep whatever Size a new Sprite starts with; Render overrides
			// 360-379 with 2.2 every frame, while 380-619 stay at that default.
			for (int i = 360; i < 500; i++)
			{
				m_Dust[i] = new Sprite();
				m_Dust[i].Texture = RandomTexture();
			}
			for (int i = 500; i < 620; i++)
			{
				m_Dust[i] = new Sprite();
				m_Dust[i].Texture = RandomTexture();
			}

			m_Nebula.Texture = ResMan.GetTexture("NEBULA");

			m_TechCircle01.Texture = ResMan.GetTexture("TECHCIRCLE01");

			m_TechCircle02.Texture = ResMan.GetTexture("TECHCIRCLE02");

			m_TechCircle03.Texture = ResMan.GetTexture("TECHCIRCLE03");

			m_BlendWhite.Texture = ResMan.GetTexture("WHITE");
			m_BlendLogo.Texture = ResMan.GetTexture("LOGO");
			m_BlendArchimedes.Texture = ResMan.GetTexture("ARCHIMEDES");
			m_BlendCode.Texture = ResMan.GetTexture("CODE");
			m_BlendGFX.Texture = ResMan.GetTexture("GFX");
			m_BlendSFX.Texture = ResMan.GetTexture("SFX");
			m_BlendEvoke.Texture = ResMan.GetTexture("EVOKE");
			m_BlendInterface.Texture = ResMan.GetTexture("INTERFACE");
			m_BlendZeile11.Texture = ResMan.GetTexture("ZEILE_1_1");
			m_BlendZeile12.Texture = ResMan.GetTexture("ZEILE_1_2");
			m_BlendZeile13.Texture = ResMan.GetTexture("ZEILE_1_3");
			m_BlendZeile14.Texture = ResMan.GetTexture("ZEILE_1_4");
			m_BlendZeile21.Texture = ResMan.GetTexture("ZEILE_2_1");
			m_BlendZeile22.Texture = ResMan.GetTexture("ZEILE_2_2");
			m_BlendZeile23.Texture = ResMan.GetTexture("ZEILE_2_3");
			m_BlendZeile24.Texture = ResMan.GetTexture("ZEILE_2_4");
			m_BlendZeile31.Texture = ResMan.GetTexture("ZEILE_3_1");
			m_BlendZeile32.Texture = ResMan.GetTexture("ZEILE_3_2");
			m_BlendZeile33.Texture = ResMan.GetTexture("ZEILE_3_3");
			m_BlendZeile34.Texture = ResMan.GetTexture("ZEILE_3_4");
			m_BlendZeile41.Texture = ResMan.GetTexture("ZEILE_4_1");
			m_BlendZeile42.Texture = ResMan.GetTexture("ZEILE_4_2");
			m_BlendZeile43.Texture = ResMan.GetTexture("ZEILE_4_3");
			m_BlendZeile44.Texture = ResMan.GetTexture("ZEILE_4_4");
		}

		/// <summary>
		/// Maps the result of Engine.RandomInt(0, 7) to one of six nebula textures or the star
		/// texture for 0 to 6; any other value falls through to null and leaves that sprite without
		/// a texture.
		/// </summary>
		static Microsoft.DirectX.Direct3D.Texture RandomTexture()
		{
			int r = Engine.RandomInt(0, 7);
			
			switch (r)
			{
				case 0:
					return ResMan.GetTexture("NEBEL01");

				case 1:
					return ResMan.GetTexture("NEBEL02");

				case 2:
					return ResMan.GetTexture("NEBEL03");

				case 3:
					return ResMan.GetTexture("NEBEL04");

				case 4:
					return ResMan.GetTexture("NEBEL05");

				case 5:
					return ResMan.GetTexture("NEBEL06");
					
				case 6:
					return ResMan.GetTexture("STAR01");
			}

			return null;
		}

		/// <summary>
		/// Draws one frame at the given scene time in seconds. The camera is set from the path
		/// before anything is drawn. The skybox goes first with blending off, then the 2D overlays
		/// with additive blending. The white flash, dust, nebula and rings use a second blend mode.
		/// </summary>
		public static void Render(float time)
		{
			float a = 0;
			float r = 0;
			float t = 0;
			int alpha = 0;

			Engine.BeginScene(System.Drawing.Color.Black);

			// PATH01 is built in InitPathes, and its key frames cover time 0 to 84.25.
			Engine.SetupCamera(m_Camera.FollowPath(time, "PATH01"));

			// Re-enabled every frame because Exit disables the shared light.
			m_Light.Enable = true;

			Engine.SetupLights();

			Engine.SetFilterNone(0);

			m_SkyBox.Render();

			// With One/One blending the drawn colour is added to what is already there, so black
			// parts of the overlay textures leave the skybox unchanged and bright parts brighten
			// it.
			Engine.EnableAlphablending(Microsoft.DirectX.Direct3D.Blend.One, Microsoft.DirectX.Direct3D.Blend.One);

			Engine.SetFilterTrilinear(0);

			#region Logo
			if (time >= 0f)
			{
				// The logo is faded from time 0 with a one-second FadeDuration.
				m_BlendLogo.m_StartWithFadeOut = true;
				m_BlendLogo.FadeDuration = 1f;
				m_BlendLogo.Fade(time);
			}

			if (time >= 2f)
			{
				// The title starts at time 2 with FadeStayStill 6 and FadeDuration 8, at pixel
				// position (25, 25).
				m_BlendArchimedes.FadeOut = true;
				m_BlendArchimedes.FadeStayStill = 6f;
				m_BlendArchimedes.FadeDuration = 8f;
				m_BlendArchimedes.Position = new Microsoft.DirectX.Vector2(25, 25);
				m_BlendArchimedes.Fade(time);
			}
			#endregion
	
			RenderCredits(time);
			RenderInterface(time);

			// Switches to result = source × source colour + destination × blend factor for
			// everything drawn after this point.
			Engine.EnableAlphablending(Microsoft.DirectX.Direct3D.Blend.SourceColor, Microsoft.DirectX.Direct3D.Blend.BlendFactor);

			Engine.SetFilterTrilinear(0);


			// The white flash is faded only between 83.8 and 84.8, which overlaps the last camera
			// segment from 83.2 to 84.25.
			if (time >= 83.8f && time <= 84.8f)
			{
				m_BlendWhite.FadeDuration = 1f;
				m_BlendWhite.Fade(time);
			}

			// Inner blue spiral. Sprite k (1 to 120) gets a = 0.166k, radius r = 1.1·e^(0.075a)
			// and angle t = a − 0.05·time, so the whole spiral turns slowly as time grows. For k =
			// 1, a = 0.166 and r ≈ 1.11; for k = 120, a ≈ 19.92 and r ≈ 4.90. x is stretched by
			// 1.7 into an ellipse, and alpha climbs by 2 per sprite from 2 to 240.
			for (int i = 0; i < 120; i++)
			{
				alpha += 2;

				a += 0.166f;

				r = 1.1f * (float)Math.Exp(0.075f * a);

				t = (float)(a + time * -0.05);

				m_Dust[i].Alpha = alpha;
				m_Dust[i].Red = 0;
				m_Dust[i].Green = 0;
				m_Dust[i].Blue = 255;

				m_Dust[i].Position = new Microsoft.DirectX.Vector3((float)Math.Cos(t) * r * 1.7f, 0f, (float)Math.Sin(t) * r);
			
				// The world matrix applies a spin about Z first, then the sprite's LookAt toward
				// the camera's viewing direction, then scale, and last the translation to the
				// spiral point. DirectX multiplies row vectors, so the leftmost factor acts first.
				m_Dust[i].World = Microsoft.DirectX.Matrix.RotationZ(Engine.DegToRad(time * -2f)) *
								  m_Dust[i].LookAt(Engine.ActiveCamera.Position - Engine.ActiveCamera.LookAt) *
								  Microsoft.DirectX.Matrix.Scaling(m_Dust[i].Size) *
								  Microsoft.DirectX.Matrix.Translation(m_Dust[i].Position);

				m_Dust[i].Render(time);
			}

			// alpha and a are reset so that each group starts its spiral from the centre.
			alpha = 0;
			a = 0;

			// Cyan spiral with the smaller factor 0.8, so its radii run from about 0.81 to 3.56 on
			// the same angles.
			for (int i = 500; i < 620; i++)
			{
				alpha += 2;

				a += 0.166f;

				r = 0.8f * (float)Math.Exp(0.075f * a);

				t = (float)(a + time * -0.05);

				m_Dust[i].Alpha = alpha;
				m_Dust[i].Red = 0;
				m_Dust[i].Green = 255;
				m_Dust[i].Blue = 255;

				m_Dust[i].Position = new Microsoft.DirectX.Vector3((float)Math.Cos(t) * r * 1.7f, 0f, (float)Math.Sin(t) * r);
			
				m_Dust[i].World = Microsoft.DirectX.Matrix.RotationZ(Engine.DegToRad(time * -2f)) *
								  m_Dust[i].LookAt(Engine.ActiveCamera.Position - Engine.ActiveCamera.LookAt) *
								  Microsoft.DirectX.Matrix.Scaling(m_Dust[i].Size) *
								  Microsoft.DirectX.Matrix.Translation(m_Dust[i].Position);

				m_Dust[i].Render(time);
			}

			alpha = 0;
			a = 0;

			// Reuses the 1.1 radii but negates both x and z, which puts each point half a turn
			// round from its twin in the first spiral. Its billboards spin about Z at +7 degrees
			// per unit of time instead of −2.
			for (int i = 120; i < 240; i++)
			{
				alpha += 2;

				a += 0.166f;

				r = 1.1f * (float)Math.Exp(0.075f * a);

				t = (float)(a + time * -0.05);

				m_Dust[i].Alpha = alpha;
				m_Dust[i].Red = 0;
				m_Dust[i].Green = 0;
				m_Dust[i].Blue = 255;

				m_Dust[i].Position = new Microsoft.DirectX.Vector3((float)Math.Cos(t) * r * -1.7f, 0f, (float)Math.Sin(t) * r * -1f);
			
				m_Dust[i].World = Microsoft.DirectX.Matrix.RotationZ(Engine.DegToRad(time * 7f)) *
								  m_Dust[i].LookAt(Engine.ActiveCamera.Position - Engine.ActiveCamera.LookAt) *
								  Microsoft.DirectX.Matrix.Scaling(m_Dust[i].Size) *
								  Microsoft.DirectX.Matrix.Translation(m_Dust[i].Position);

				m_Dust[i].Render(time);
			}

			alpha = 0;
			a = 0;

			// Mirrors the cyan spiral in the same way in magenta. It starts at 380 because 360-379
			// are taken by the last dust loop below.
			for (int i = 380; i < 500; i++)
			{
				alpha += 2;

				a += 0.166f;

				r = 0.8f * (float)Math.Exp(0.075f * a);

				t = (float)(a + time * -0.05);

				m_Dust[i].Alpha = alpha;
				m_Dust[i].Red = 255;
				m_Dust[i].Green = 0;
				m_Dust[i].Blue = 255;

				m_Dust[i].Position = new Microsoft.DirectX.Vector3((float)Math.Cos(t) * r * -1.7f, 0f, (float)Math.Sin(t) * r * -1f);
			
				m_Dust[i].World = Microsoft.DirectX.Matrix.RotationZ(Engine.DegToRad(time * 7f)) *
								  m_Dust[i].LookAt(Engine.ActiveCamera.Position - Engine.ActiveCamera.LookAt) *
								  Microsoft.DirectX.Matrix.Scaling(m_Dust[i].Size) *
								  Microsoft.DirectX.Matrix.Translation(m_Dust[i].Position);

				m_Dust[i].Render(time);
			}

			alpha = 0;
			a = 0;

			// White group with a linear radius r = 0.12a, a plain Archimedean spiral running from
			// about 0.02 to 2.39. That is smaller than the outer radius of each exponential
			// spiral.
			for (int i = 240; i < 360; i++)
			{
				alpha += 2;
				
				a += 0.166f;

				r = 0.12f * a;

				m_Dust[i].Alpha = alpha;
				m_Dust[i].Red = 255;
				m_Dust[i].Green = 255;
				m_Dust[i].Blue = 255;

				m_Dust[i].Position = new Microsoft.DirectX.Vector3((float)Math.Cos((a + time * -0.05)) * r, 0f, (float)Math.Sin((a + time * -0.05)) * r);
			
				m_Dust[i].World = Microsoft.DirectX.Matrix.RotationZ(Engine.DegToRad(time * -4f)) *
								  m_Dust[i].LookAt(Engine.ActiveCamera.Position - Engine.ActiveCamera.LookAt) *
								  Microsoft.DirectX.Matrix.Scaling(m_Dust[i].Size) *
								  Microsoft.DirectX.Matrix.Translation(m_Dust[i].Position);

				m_Dust[i].Render(time);
			}

			// alpha is not reset here because this loop sets Alpha to 0 directly.
			a = 0;

			// Twenty larger sprites whose angle is a·time/10, so each turns at a speed
			// proportional to its a. At time 10 the first (a = 0.166) sits at 0.166 rad and the
			// twentieth (a = 3.32) at 3.32 rad, and the gaps widen as time grows. Radii are 0.2a,
			// from about 0.03 to 0.66.
			for (int i = 360; i < 380; i++)
			{
				a += 0.166f;

				r = 0.2f * a;

				m_Dust[i].Size = new Microsoft.DirectX.Vector3(2.2f, 2.2f, 2.2f);
				m_Dust[i].Alpha = 0;
				m_Dust[i].Red = 255;
				m_Dust[i].Green = 255;
				m_Dust[i].Blue = 255;

				m_Dust[i].Position = new Microsoft.DirectX.Vector3((float)Math.Cos((a * time / 10f)) * r, 0f, (float)Math.Sin((a * time / 10f)) * r);
			
				// Unlike the other groups, LookAt is given the camera position alone here, and the
				// Z spin is time/−10 degrees.
				m_Dust[i].World = Microsoft.DirectX.Matrix.RotationZ(Engine.DegToRad(time / -10f)) *
								  m_Dust[i].LookAt(Engine.ActiveCamera.Position) *
								  Microsoft.DirectX.Matrix.Scaling(m_Dust[i].Size) *
								  Microsoft.DirectX.Matrix.Translation(m_Dust[i].Position);

				m_Dust[i].Render(time);
			}

			// The nebula and the three rings all sit at the origin. Each is scaled, tipped 90
			// degrees about X, then turned about Y by an angle that grows with time; the nebula
			// turns at 1.5 degrees per unit of time.
			m_Nebula.Position = new Microsoft.DirectX.Vector3(0f, 0f, 0f);

			m_Nebula.Size = new Microsoft.DirectX.Vector3(12f, 12f, 12f);

			m_Nebula.World = Microsoft.DirectX.Matrix.Scaling(m_Nebula.Size) *
							 Microsoft.DirectX.Matrix.RotationX(Engine.DegToRad(90f)) *						
							 Microsoft.DirectX.Matrix.RotationY(Engine.DegToRad(time * 1.5f)) *
							 Microsoft.DirectX.Matrix.Translation(m_TechCircle01.Position);

			m_Nebula.Render(time);
			
			m_TechCircle01.Position = new Microsoft.DirectX.Vector3(0f, 0f, 0f);

			m_TechCircle01.Size = new Microsoft.DirectX.Vector3(8f, 8f, 8f);

			// Ring 1 turns at 2 degrees per unit of time, ring 2 at the same rate the other way,
			// and ring 3 at 20 degrees the other way.
			m_TechCircle01.World = Microsoft.DirectX.Matrix.Scaling(m_TechCircle01.Size) *
							       Microsoft.DirectX.Matrix.RotationX(Engine.DegToRad(90f)) *						
							       Microsoft.DirectX.Matrix.RotationY(Engine.DegToRad(time * 2f)) *
							       Microsoft.DirectX.Matrix.Translation(m_TechCircle01.Position);

			m_TechCircle01.Render(time);

			m_TechCircle02.Position = new Microsoft.DirectX.Vector3(0f, 0f, 0f);

			m_TechCircle02.Size = new Microsoft.DirectX.Vector3(8f, 8f, 8f);

			m_TechCircle02.World = Microsoft.DirectX.Matrix.Scaling(m_TechCircle02.Size) *
							       Microsoft.DirectX.Matrix.RotationX(Engine.DegToRad(90f)) *						
							       Microsoft.DirectX.Matrix.RotationY(Engine.DegToRad(time * 2f) * -1f) *
							       Microsoft.DirectX.Matrix.Translation(m_TechCircle02.Position);

			m_TechCircle02.Render(time);

			m_TechCircle03.Position = new Microsoft.DirectX.Vector3(0f, 0f, 0f);

			m_TechCircle03.Size = new Microsoft.DirectX.Vector3(8f, 8f, 8f);

			m_TechCircle03.World = Microsoft.DirectX.Matrix.Scaling(m_TechCircle03.Size) *
							       Microsoft.DirectX.Matrix.RotationX(Engine.DegToRad(90f)) *						
							       Microsoft.DirectX.Matrix.RotationY(Engine.DegToRad(time * 20f) * -1f) *
							       Microsoft.DirectX.Matrix.Translation(m_TechCircle03.Position);

			m_TechCircle03.Render(time);

			Engine.DisableAlphaBlending();

			Engine.EndScene(EndSceneFlags.None);
		}

		/// <summary>
		/// Four credit images, each faded only inside a 6-second window. The windows start 4
		/// seconds apart, so neighbours overlap by 2. Each image slides 10 pixels per unit of time:
		/// Code moves from x = −25 at 22.5 to 35 at 28.5, GFX from 535 to 475, SFX from 5 to 65 and
		/// Evoke from 105 to 45, so they alternate moving right and left.
		/// </summary>
		private static void RenderCredits(float time)
		{
			if (time >= 22.5f && time < 28.5f)
			{
				m_BlendCode.FadeOut = true;
				m_BlendCode.FadeStayStill = 2f;
				m_BlendCode.FadeDuration = 2f;
				m_BlendCode.Position = new Microsoft.DirectX.Vector2(-250f + (time * 10), 10f);
				m_BlendCode.Fade(time);
			}
				
			if (time >= 26.5f && time < 32.5f)
			{
				m_BlendGFX.FadeOut = true;
				m_BlendGFX.FadeStayStill = 2f;
				m_BlendGFX.FadeDuration = 2f;
				m_BlendGFX.Position = new Microsoft.DirectX.Vector2(800f - (time * 10), 80f);
				m_BlendGFX.Fade(time);
			}

			if (time >= 30.5f && time < 36.5f)
			{
				m_BlendSFX.FadeOut = true;
				m_BlendSFX.FadeStayStill = 2f;
				m_BlendSFX.FadeDuration = 2f;
				m_BlendSFX.Position = new Microsoft.DirectX.Vector2(-300f + (time * 10), 280f);
				m_BlendSFX.Fade(time);
			}

			if (time >= 34.5f && time < 40.5f)
			{
				m_BlendEvoke.FadeOut = true;
				m_BlendEvoke.FadeStayStill = 2f;
				m_BlendEvoke.FadeDuration = 2f;
				m_BlendEvoke.Position = new Microsoft.DirectX.Vector2(450f - (time * 10), 40f);
				m_BlendEvoke.Fade(time);
			}
		}

		/// <summary>
		/// The interface frame is faded every frame from 23.5 on. Four rows of four lines follow,
		/// starting at 24, 27.4, 34.2 and 39.4. Within a row each line starts 0.1 after the one
		/// before, with a 0.1 FadeDuration and a 3 FadeStayStill. Every line sits at the same
		/// position as the frame.
		/// </summary>
		public static void RenderInterface(float time)
		{
			if (time >= 23.5f)
			{
				m_BlendInterface.FadeOut = true;
				m_BlendInterface.FadeStayStill = 19.2f;
				m_BlendInterface.FadeDuration = 2f;
				m_BlendInterface.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendInterface.Fade(time);
			}

			if (time >= 24f && time < 27f)
			{
				m_BlendZeile11.FadeOut = true;
				m_BlendZeile11.FadeStayStill = 3f;
				m_BlendZeile11.FadeDuration = 0.1f;
				m_BlendZeile11.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile11.Fade(time);
			}


			if (time >= 24.1f && time < 27.1)
			{
				m_BlendZeile12.FadeOut = true;
				m_BlendZeile12.FadeStayStill = 3f;
				m_BlendZeile12.FadeDuration = 0.1f;
				m_BlendZeile12.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile12.Fade(time);
			}

			if (time >= 24.2f && time < 27.3)
			{
				m_BlendZeile13.FadeOut = true;
				m_BlendZeile13.FadeStayStill = 3f;
				m_BlendZeile13.FadeDuration = 0.1f;
				m_BlendZeile13.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile13.Fade(time);
			}

			if (time >= 24.3f && time < 27.4)
			{
				m_BlendZeile14.FadeOut = true;
				m_BlendZeile14.FadeStayStill = 3f;
				m_BlendZeile14.FadeDuration = 0.1f;
				m_BlendZeile14.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile14.Fade(time);
			}


			if (time >= 27.4f && time < 30.4f)
			{
				m_BlendZeile21.FadeOut = true;
				m_BlendZeile21.FadeStayStill = 3f;
				m_BlendZeile21.FadeDuration = 0.1f;
				m_BlendZeile21.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile21.Fade(time);
			}

			if (time >= 27.5f && time < 30.5)
			{
				m_BlendZeile22.FadeOut = true;
				m_BlendZeile22.FadeStayStill = 3f;
				m_BlendZeile22.FadeDuration = 0.1f;
				m_BlendZeile22.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile22.Fade(time);
			}

			if (time >= 27.6f && time < 30.6)
			{
				m_BlendZeile23.FadeOut = true;
				m_BlendZeile23.FadeStayStill = 3f;
				m_BlendZeile23.FadeDuration = 0.1f;
				m_BlendZeile23.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile23.Fade(time);
			}

			if (time >= 27.7f && time < 30.7)
			{
				m_BlendZeile24.FadeOut = true;
				m_BlendZeile24.FadeStayStill = 3f;
				m_BlendZeile24.FadeDuration = 0.1f;
				m_BlendZeile24.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile24.Fade(time);
			}

			if (time >= 34.2f && time < 37.2f)
			{
				m_BlendZeile31.FadeOut = true;
				m_BlendZeile31.FadeStayStill = 3f;
				m_BlendZeile31.FadeDuration = 0.1f;
				m_BlendZeile31.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile31.Fade(time);
			}

			if (time >= 34.3f && time < 37.3)
			{
				m_BlendZeile32.FadeOut = true;
				m_BlendZeile32.FadeStayStill = 3f;
				m_BlendZeile32.FadeDuration = 0.1f;
				m_BlendZeile32.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile32.Fade(time);
			}

			if (time >= 34.4f && time < 37.4)
			{
				m_BlendZeile33.FadeOut = true;
				m_BlendZeile33.FadeStayStill = 3f;
				m_BlendZeile33.FadeDuration = 0.1f;
				m_BlendZeile33.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile33.Fade(time);
			}

			if (time >= 34.5f && time < 37.5)
			{
				m_BlendZeile34.FadeOut = true;
				m_BlendZeile34.FadeStayStill = 3f;
				m_BlendZeile34.FadeDuration = 0.1f;
				m_BlendZeile34.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile34.Fade(time);
			}

			if (time >= 39.4f && time < 42.4f)
			{
				m_BlendZeile41.FadeOut = true;
				m_BlendZeile41.FadeStayStill = 3f;
				m_BlendZeile41.FadeDuration = 0.1f;
				m_BlendZeile41.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile41.Fade(time);
			}

			if (time >= 39.5f && time < 42.5)
			{
				m_BlendZeile42.FadeOut = true;
				m_BlendZeile42.FadeStayStill = 3f;
				m_BlendZeile42.FadeDuration = 0.1f;
				m_BlendZeile42.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile42.Fade(time);
			}

			if (time >= 39.6f && time < 42.6)
			{
				m_BlendZeile43.FadeOut = true;
				m_BlendZeile43.FadeStayStill = 3f;
				m_BlendZeile43.FadeDuration = 0.1f;
				m_BlendZeile43.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile43.Fade(time);
			}

			if (time >= 39.7f && time < 42.7)
			{
				m_BlendZeile44.FadeOut = true;
				m_BlendZeile44.FadeStayStill = 3f;
				m_BlendZeile44.FadeDuration = 0.1f;
				m_BlendZeile44.Position = new Microsoft.DirectX.Vector2(288, 97.5f);
				m_BlendZeile44.Fade(time);
			}
		}

		/// <summary>
		/// Only turns off the light that Render enables each frame; it neither removes the light
		/// from Engine nor releases any sprite.
		/// </summary>
		public static void Exit()
		{
			m_Light.Enable = false;
		}

		/// <summary>
		/// Fills PATH01 with six curve key frames. Each Time is the previous Time plus the previous
		/// CurveRunTime, which gives starts at 0, 23, 42, 49, 66.5 and 83.2 and an end at 84.25.
		/// Each LookAtEnd equals the next LookAtStart. Changing a run time shifts every later
		/// segment, but the fade windows in Render use absolute times and do not move with it.
		/// </summary>
		private static void InitPathes()
		{
			m_Camera.CreatePath("PATH01");

			// A single f is reused for every key frame. Each line that sets Time reads the
			// previous Time and CurveRunTime, so the Time assignment must come before the new
			// CurveRunTime.
			KeyFrame f = new KeyFrame();
			f.Type = KeyFrame.CURVE_TYPE;
			f.Time = 0;
			f.CurveRunTime = 23f;
			f.LookAtStart = new Microsoft.DirectX.Vector3(80, 20, 0);
			f.LookAtEnd = new Microsoft.DirectX.Vector3(30, 0, 0);
			// P1 to P4 are identical here, and the next segment starts from that same point, while
			// the look-at target moves from (80, 20, 0) to (30, 0, 0).
			f.P1 = new Microsoft.DirectX.Vector3(3.5f, 20, -100);
			f.P2 = new Microsoft.DirectX.Vector3(3.5f, 20, -100);
			f.P3 = new Microsoft.DirectX.Vector3(3.5f, 20, -100);
			f.P4 = new Microsoft.DirectX.Vector3(3.5f, 20, -100);
			m_Camera.AddKeyFrame("PATH01", f.Clone());

			f.Type = KeyFrame.CURVE_TYPE;
			f.Time = f.Time + f.CurveRunTime;
			f.CurveRunTime = 19;
			f.LookAtStart = new Microsoft.DirectX.Vector3(30, 0, 0);
			f.LookAtEnd = new Microsoft.DirectX.Vector3(0, 0, 0);
			// From here on, P1 repeats the previous segment's P4 up to the fourth segment, and z
			// rises from −100 to 0 across segments 2 to 4.
			f.P1 = new Microsoft.DirectX.Vector3(3.5f, 20, -100);
			f.P2 = new Microsoft.DirectX.Vector3(3.5f, 18, -80);
			f.P3 = new Microsoft.DirectX.Vector3(3.5f, 16, -60);
			f.P4 = new Microsoft.DirectX.Vector3(3.5f, 14, -40);
			m_Camera.AddKeyFrame("PATH01", f.Clone());

			f.Type = KeyFrame.CURVE_TYPE;
			f.Time = f.Time + f.CurveRunTime;
			f.CurveRunTime = 7;
			f.LookAtStart = new Microsoft.DirectX.Vector3(0, 0, 0);
			f.LookAtEnd = new Microsoft.DirectX.Vector3(-1, 0, 0);
			f.P1 = new Microsoft.DirectX.Vector3(3.5f, 14, -40);
			f.P2 = new Microsoft.DirectX.Vector3(3.7f, 13, -35);
			f.P3 = new Microsoft.DirectX.Vector3(3.7f, 12, -30);
			f.P4 = new Microsoft.DirectX.Vector3(4f, 11, -25);
			m_Camera.AddKeyFrame("PATH01", f.Clone());

			f.Type = KeyFrame.CURVE_TYPE;
			f.Time = f.Time + f.CurveRunTime;
			f.CurveRunTime = 17.5f;
			f.LookAtStart = new Microsoft.DirectX.Vector3(-1, 0, 0);
			f.LookAtEnd = new Microsoft.DirectX.Vector3(-1.2f, 0, 0);
			f.P1 = new Microsoft.DirectX.Vector3(4f, 11, -25);
			f.P2 = new Microsoft.DirectX.Vector3(3.8f, 9, -15);
			f.P3 = new Microsoft.DirectX.Vector3(3.6f, 6, -7);
			f.P4 = new Microsoft.DirectX.Vector3(3.4f, 4, 0);
			m_Camera.AddKeyFrame("PATH01", f.Clone());

			f.Type = KeyFrame.CURVE_TYPE;
			f.Time = f.Time + f.CurveRunTime;
			f.CurveRunTime = 16.7f;
			f.LookAtStart = new Microsoft.DirectX.Vector3(-1.2f, 0, 0);
			f.LookAtEnd = new Microsoft.DirectX.Vector3(0, 0, 0);
			f.P1 = new Microsoft.DirectX.Vector3(-2f, -3, -3);
			f.P2 = new Microsoft.DirectX.Vector3(-2.1f, -2.9f, -2.9f);
			f.P3 = new Microsoft.DirectX.Vector3(2.8f, 1.1f, -1.3f);
			f.P4 = new Microsoft.DirectX.Vector3(4f, 1.5f, -1f);
			m_Camera.AddKeyFrame("PATH01", f.Clone());

			f.Type = KeyFrame.CURVE_TYPE;
			f.Time = f.Time + f.CurveRunTime;
			// A 1.05-second closing segment that ends at (0, 0, −0.05), right beside the origin
			// the look-at targets point to.
			f.CurveRunTime = 1.05f;
			f.LookAtStart = new Microsoft.DirectX.Vector3(0, 0, 0);
			f.LookAtEnd = new Microsoft.DirectX.Vector3(0, 0, 0);
			f.P1 = new Microsoft.DirectX.Vector3(4f, 1.5f, -1f);
			f.P2 = new Microsoft.DirectX.Vector3(4.9f, 2, 3.6f);
			f.P3 = new Microsoft.DirectX.Vector3(0.2f, 1, 4);
			f.P4 = new Microsoft.DirectX.Vector3(0, 0, -0.05f);
			m_Camera.AddKeyFrame("PATH01", f.Clone());
		}
	}
}
