/*
 * Builds and draws one timed scene of the demo. Init fetches named resources from ResMan and sets
 * up a light, a skybox, a camera, the model and its keyframe path, particle sprites, dust sprites
 * and asteroid records. Render is called once per frame with the scene time and draws, in order:
 * the skybox, the path-following model, the moving asteroids, the fade overlays, the particle
 * sprites and two spirals of dust. All state lives in static fields that stay null until Init
 * runs, so Init must come before Render. Exit switches the shared light off again.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Tron;
using Math = System.Math;

namespace Archimedes
{
    public class FogWarp
    {
        #region Fields

        // Lights
        static PointLight m_Light = null;

        // Rectangles
        static Particle[] particle = new Particle[80];
        /// <summary>
        /// Holds two spirals: indices 0–119 are size-2 sprites tinted blue, and 120–239 are size-1
        /// white sprites on a mirrored spiral.
        /// </summary>
        static Tron.Sprite[] m_Dust = new Tron.Sprite[240];
        /// <summary>
        /// Paired by index with particle: each frame, particle i supplies the alpha and position
        /// for sprite i.
        /// </summary>
        static Tron.Sprite[] m_Rects = new Tron.Sprite[80];

        // SkyBoxes
        static SkyBox m_SkyBox = null;

        // Objects
        static Tron.Object[] m_Asteroids = new Tron.Object[20];
        /// <summary>
        /// One model is drawn 20 times, once per entry of m_Asteroids, which hold only size,
        /// position and per-frame movement.
        /// </summary>
        static Model m_Asteroid = null;

        // Cameras
        static Camera m_Camera = null;

        // Models
        static Model m_Winger = null;

        // Sprite2Ds
        static Sprite2D m_BlendIn = new Sprite2D(800f, 600f);
        /// <summary>
        /// Both overlays cover an 800×600 area and are textured with WHITE in Init.
        /// </summary>
        static Sprite2D m_BlendOut = new Sprite2D(800f, 600f);
        #endregion


        
        #region Initialisation, Rendering and Exiting
        public static void Init()
        {
            #region Init Lights
            // Added in a disabled state; Render enables it each frame before Engine.SetupLights,
            // and Exit disables it.
            m_Light = new PointLight();
            m_Light.Position = new Vector3(1, 0.0f, 4);
            m_Light.Attenuation1 = 0.005f;
            m_Light.Diffuse = Color.FromArgb(255, 255, 255);
            m_Light.Enable = false;
            Engine.AddLight("SUNNOVALIGHT", m_Light);
            #endregion

            #region Set standard ActiveCamera Position
            // Starts at the same point as m_Camera. The dust billboards in Render face along
            // ActiveCamera's Position minus LookAt, even though the scene itself is set up through
            // m_Camera.
            Engine.ActiveCamera.Position = new Vector3(2.5f, 0, 1.5f);
            #endregion

            #region Init SkyBoxes
            m_SkyBox = new SkyBox();
            m_SkyBox.TextureList = ResMan.GetTextureSequence("SKYBOX");
            #endregion

            #region Init Cameras
			m_Camera = new Camera();
            m_Camera.Position = new Vector3(2.5f, 0, 1.5f);
            // Looks down +Z from x=2.5, toward the asteroid spawn zone at z 12–20.
            m_Camera.LookAt = new Vector3(2.5f, 0, 2);
            #endregion

            #region Init Models
            m_Asteroid = ResMan.GetModel("ASTEROID01");
            m_Winger = ResMan.GetModel("WINGER");
            m_Winger.Size = new Vector3(0.03f, 0.03f, 0.03f);
            #endregion

            #region Init Rects
            for (int i = 0; i < 80; i++)
            {
                // Each particle is reset before use so its Position is valid for the initial World
                // translation below.
                particle[i] = default(Particle);
                particle[i].Reset();
                m_Rects[i] = new Tron.Sprite();
                m_Rects[i].TextureSequence = ResMan.GetTextureSequence("EXPLOSION01");
                m_Rects[i].NumberOfLoops = 1;
                m_Rects[i].Texture = ResMan.GetTexture("NEBEL04");
                m_Rects[i].World = Matrix.Translation(particle[i].Position);
            }
            #endregion

            #region Init Dusts
            for (int i = 0; i < 120; i++)
            {
               m_Dust[i] = new Tron.Sprite();
               m_Dust[i].Texture = RandomTexture();
               m_Dust[i].Size = new Vector3(2.0f, 2.0f, 2.0f);
            }
            for (int i = 120; i < 240; i++)
            {
                m_Dust[i] = new Tron.Sprite();
                m_Dust[i].Texture = RandomTexture();
                m_Dust[i].Size = new Vector3(1.0f, 1.0f, 1.0f);
            }
            #endregion

            #region InitAsteroids
            // Spawns asteroids in a box centred on the camera's x: x 1.8–3.2, y −0.7–0.7, z 12–20.
            // Render reuses the same ranges when it respawns them.
            for (int i = 0; i < 20; i++)
            {
                float scale = Engine.RandomFloat(0.02f, 0.11f);
                m_Asteroids[i] = new Tron.Object();
                m_Asteroids[i].Size = new Vector3(scale, scale, scale);
                m_Asteroids[i].Position = new Vector3(Engine.RandomFloat(-0.7f, 0.7f) + 2.5f, Engine.RandomFloat(-0.7f, 0.7f), Engine.RandomFloat(12.00f, 20.00f));
                // Only Z moves, by 0.05–0.10 per Render call. For example, from z=20 at −0.05 per
                // call it takes 420 calls to pass z=−1.
                m_Asteroids[i].Direction = new Vector3(0,0,Engine.RandomFloat(-0.10f, -0.05f));
            }
            #endregion

            #region InitBlendOut
            m_BlendOut.Texture = ResMan.GetTexture("WHITE");
            #endregion
            #region InitBlendIn
            m_BlendIn.Texture = ResMan.GetTexture("WHITE");
            #endregion

            InitPathes();
        }
        private static Texture RandomTexture()
        {
            // Values 0–6 pick one of the seven textures; any other value returns null.
            switch (Engine.RandomInt(0, 7))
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
                    return ResMan.GetTexture("STAR03");
                default:
                    return null;
            }
        }
        public static void Render(float time)
        {
            // These accumulators build the spirals. alpha and fAngle are reset before the second
            // dust loop so both spirals start from the same values.
            float fAngle = 0.0f;
            float fRadius = 0.0f;
            float fTurnedAngle = 0.0f;
            int alpha = 0;
            #region Render Start
            Engine.BeginScene(Color.Black);
            m_Light.Enable = true;
            Engine.SetupLights();
            Engine.SetupCamera(m_Camera);
            // Point filtering is used for the skybox; the asteroids and particles switch to
            // trilinear.
            Engine.SetFilterNone(0);
            #endregion
            #region SkyBox
            m_SkyBox.Render();
            #endregion
            #region RenderWinger
            // The model is drawn with the ASTEROID01 texture bound to stage 0.
            Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("ASTEROID01"));
            // PATH01 is built in InitPathes, and its keyframes span times 92.5 to 121.9.
            m_Winger.World = m_Winger.FollowPath(time, "PATH01");
            m_Winger.Render(time, true);
            #endregion

            #region RenderAsteroids
            Engine.SetFilterTrilinear(0);
            Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("ASTEROID01"));
            for (int i = 0; i < 20; i++)
            {
                // Each call adds Direction.Z to Z; X and Y stay fixed until a respawn.
                m_Asteroids[i].Position = new Vector3(
                    m_Asteroids[i].Position.X,
                    m_Asteroids[i].Position.Y,
                    m_Asteroids[i].Position.Z + m_Asteroids[i].Direction.Z);
                // z<−1 is 2.5 units behind the camera at z=1.5. The asteroid then gets a fresh
                // size, position and speed from the Init ranges.
                if (m_Asteroids[i].Position.Z < -1) //Gucken ob Asteroiden noch im Renderspace sind
                {
                    float scale = Engine.RandomFloat(0.02f, 0.11f);
                    m_Asteroids[i].Size = new Vector3(scale, scale, scale);
                    m_Asteroids[i].Position = new Vector3(Engine.RandomFloat(-0.7f, 0.7f) + 2.5f, Engine.RandomFloat(-0.7f, 0.7f), Engine.RandomFloat(12.00f, 20.00f));
                    m_Asteroids[i].Direction = new Vector3(0, 0, Engine.RandomFloat(-0.10f, -0.05f));
                }
                //Animation der einzelnen Asteroiden
                m_Asteroid.World = Matrix.Scaling(m_Asteroids[i].Size) * Matrix.RotationZ(Engine.DegToRad(time * m_Asteroids[i].Position.Y * 90)) * Matrix.RotationX(Engine.DegToRad(time * m_Asteroids[i].Position.Y * 90)) * Matrix.Translation(m_Asteroids[i].Position);
                //Render der einzelnen Asteroiden
                m_Asteroid.Render(time, true);
            }
            #endregion
            #region RenderBlendEffects

            // Blending stays on for the fades, the particles and both dust spirals, and is
            // switched off just before EndScene.
            Engine.EnableAlphablending(Blend.SourceColor, Blend.BlendFactor);

            //Explosions Fade In
            if (time >= 84.4f && time <= 85.4f)
            { 
                // Fade is only called inside the 84.4–85.4 window, with a duration of 1. Outside
                // that window this overlay is not drawn.
                m_BlendIn.m_StartWithFadeOut = true;
                m_BlendIn.FadeDuration = 1; 
                m_BlendIn.Fade(time);
            }
            //Explosions Fade Out
            if (time >= 120f && time <= 122f)
            {
                // This overlay is faded across 120–122 over 2 time units, which overlaps the last
                // path keyframe at 121.9.
                m_BlendOut.FadeDuration = 2f;
                m_BlendOut.Fade(time);
            }

            #endregion
            #region RenderRects

            Engine.SetFilterTrilinear(0);
            for (int i = 0; i < 80; i++)
            {
                // A particle is recycled once Alpha reaches 255. Update runs after the draw, so a
                // change shows on the next frame.
                if (particle[i].Alpha >= 255)
                {
                    particle[i].Reset();
                }
                m_Rects[i].Alpha = particle[i].Alpha;
                // Each sprite is scaled by 2.7 and shifted one unit toward −Z from the particle
                // position.
                m_Rects[i].World = Matrix.Scaling(2.7f, 2.7f, 2.7f) * Matrix.Translation(particle[i].Position + new Vector3(0, 0, -1.0f));
                m_Rects[i].Render(time);
                particle[i].Update();
            }
            #endregion
            #region RenderDusts1
            for (int i = 0; i < 120; i++)
            {
                // Alpha rises by 2 per sprite, so sprite 0 gets 2 and sprite 119 gets 240.
                alpha = alpha + 2;
                fAngle = fAngle + 0.166f;
                // Logarithmic spiral radius. At the first step the angle is 0.166, giving a radius
                // of about 1.114; at the 120th step the angle is 19.92, giving about 1.1·e^1.494 ≈
                // 4.90.
                fRadius = 1.1f * (float)Math.Exp(0.075f * fAngle);
                // Turns the whole spiral by −0.05 radians per unit of time.
                fTurnedAngle = (float)(fAngle + time * -0.05);
                m_Dust[i].Alpha = alpha;
                m_Dust[i].Red = 0;
                m_Dust[i].Green = 0;
                m_Dust[i].Blue = 255;
                // The spiral is flat in the XZ plane (y=0), stretched by 1.7 along X and centred
                // at z=2.5.
                m_Dust[i].Position = new Vector3((float)Math.Cos(fTurnedAngle) * fRadius * 1.7f, 0, (float)Math.Sin(fTurnedAngle) * fRadius + 2.5F);
                // Matrix order is spin about Z at −2° per time unit, then billboard facing, then
                // size, then position.
                m_Dust[i].World = Matrix.RotationZ(Engine.DegToRad(time * -2)) * m_Dust[i].LookAt(Engine.ActiveCamera.Position - Engine.ActiveCamera.LookAt) * Matrix.Scaling(m_Dust[i].Size) * Matrix.Translation(m_Dust[i].Position);
                m_Dust[i].Render(time);
            }
            #endregion
            #region RenderDusts2
            alpha = 0;
            fAngle = 0.0f;
            for (int i = 120; i < 240; i++)
            {
                alpha = alpha + 2;
                fAngle = fAngle + 0.166f;
                fRadius = 1.1f * (float)Math.Exp(0.075f * fAngle);
                fTurnedAngle = (float)(fAngle + time * -0.05);
                m_Dust[i].Alpha = alpha;
                m_Dust[i].Red = 255;
                m_Dust[i].Green = 255;
                m_Dust[i].Blue = 255;
                // Negating both the X and Z offsets mirrors the first spiral through the point (0,
                // 0, 2.5).
                m_Dust[i].Position = new Vector3((float)Math.Cos(fTurnedAngle) * fRadius * -1.7f, 0, (float)Math.Sin(fTurnedAngle) * fRadius * -1.0F + 2.5F);
                // This white spiral spins at +7° per time unit, opposite to the blue one.
                m_Dust[i].World = Matrix.RotationZ(Engine.DegToRad(time * 7)) * m_Dust[i].LookAt(Engine.ActiveCamera.Position - Engine.ActiveCamera.LookAt) * Matrix.Scaling(m_Dust[i].Size) * Matrix.Translation(m_Dust[i].Position);
                m_Dust[i].Render(time);
            }
            #endregion
            Engine.DisableAlphaBlending();
            Engine.EndScene(EndSceneFlags.None);
        }

        /// <summary>
        /// Only disables the light; it stays registered with the engine under SUNNOVALIGHT.
        /// </summary>
        public static void Exit()
        {
            m_Light.Enable = false;
        }

        private static void InitPathes()
        {
            #region Path Winger
            m_Winger.CreatePath("PATH01");

            // A single KeyFrame is reused and changed after each add. Each AddKeyFrame therefore
            // receives F.Clone() rather than F itself.
            KeyFrame F = new KeyFrame();

            F.Type = KeyFrameType.Straight;
            F.Time = 92.5f;
            F.RotationZ = -50f;
            F.RotationY = 180f;
            F.Translation = new Vector3(2.70f, 0.2f, -1.5f);
            m_Winger.AddKeyFrame("PATH01", F.Clone());

            F.Type = KeyFrameType.Straight;
            F.Time = 107f;
            F.RotationZ = 0f;
            F.RotationY = 180f;
            F.Translation = new Vector3(2.5f, -0.05f, 5.50f);
            m_Winger.AddKeyFrame("PATH01", F.Clone());

            F.Type = KeyFrameType.Straight;
            // This frame and the one at 110 share the same translation and differ only in
            // RotationZ (50 versus 0).
            F.Time = 109f;
            F.RotationZ = 50f;
            F.RotationY = 180f;
            F.Translation = new Vector3(2.50f, -0.020f, 7);
            m_Winger.AddKeyFrame("PATH01", F.Clone());

            F.Type = KeyFrameType.Straight;
            F.Time = 110f;
            F.RotationZ = 0f;
            F.RotationY = 180f;
            F.Translation = new Vector3(2.50f, -0.020f, 7);
            m_Winger.AddKeyFrame("PATH01", F.Clone());

            F.Type = KeyFrameType.Straight;
            F.Time = 117.5f;
            F.RotationZ = -50f;
            F.RotationY = 180f;
            F.Translation = new Vector3(2.40f, 0, 2.15f);
            m_Winger.AddKeyFrame("PATH01", F.Clone());

            F.Type = KeyFrameType.Straight;
            F.Time = 121.9f;
            // Differs from the previous frame's −50 by 290°, spread over 4.4 time units.
            F.RotationZ = -340f;
            F.RotationY = 180f;
            // Ends at z=12, in the asteroid spawn zone, as the fade-out window is running.
            F.Translation = new Vector3(2.50f, 0, 12f);
            m_Winger.AddKeyFrame("PATH01", F.Clone());
            #endregion
        }

        #endregion
    }
}
