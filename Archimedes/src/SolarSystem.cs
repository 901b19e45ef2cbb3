/*
 * Renders a timed scene with two textured suns, each with a rotating corona and a ring of sprites,
 * a stream of flare sprites sweeping across, a planet that appears late, and full-screen fade
 * overlays, while the camera follows a keyframed path. All state is held in static fields, so Init
 * must run once before any Render call; Render reads the light, camera, models and every sprite
 * array it fills. Render takes the scene time and derives every position, scroll offset and
 * visibility window from it. Exit turns the light off again.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Tron;

namespace Archimedes
{
    public class SolarSystem
    {
        //--------------------------------------------------
        //member variables
        //--------------------------------------------------
        static Tron.Sprite[] m_FlareStream = new Tron.Sprite[180];
        /// <summary>
        /// Each ring holds 250 sprites, and Render places them by index. Their Y offsets are fixed
        /// once in Init and give each ring its thickness.
        /// </summary>
        static Tron.Sprite[] m_Ring01 = new Tron.Sprite[250];
        static Tron.Sprite[] m_Ring02 = new Tron.Sprite[250];
        static Tron.Sprite[] m_Protoperanzen = new Tron.Sprite[120];
        static Tron.Sprite m_Corona = new Tron.Sprite();
        /// <summary>
        /// The same sun model is drawn twice per frame, at two positions with different scales and
        /// texture setups.
        /// </summary>
        static Model m_Sonne = null;
        static Model m_Planet = null;
        static Tron.Object m_Planet01 = new Tron.Object();
        /// <summary>
        /// The light is created disabled. Render enables it every frame and Exit disables it, so it
        /// is only lit while this scene is running.
        /// </summary>
        static PointLight m_Light01 = null;
        static SkyBox m_SkyBox = null;
        static Camera m_Camera = null;
        static Sprite2D m_Blend = new Sprite2D(800, 600);
        static Sprite2D m_BlendScanlines = new Sprite2D(800, 600);

        //--------------------------------------------------
        //functions
        //--------------------------------------------------
        public static void Init()
        {
            int j;

            //set up light
            m_Light01 = new PointLight();
            m_Light01.Position = new Vector3(-70.0f, 0.0f, 80.0f);
            m_Light01.Diffuse = System.Drawing.Color.FromArgb(255, 255, 255);
            m_Light01.Attenuation1 = 0.0025f;
            m_Light01.Enable = false;
            // The light is registered under this key so that Engine.SetupLights, called in Render,
            // picks it up.
            Engine.AddLight("SOLARSYSTEMLIGHT01", m_Light01);

            //load models
            m_Sonne = ResMan.GetModel("SONNE");
            // All four material colours are white, including emissive, so the suns look fully
            // bright whatever lighting reaches them.
            m_Sonne.Materials[0].Diffuse = System.Drawing.Color.White;
            m_Sonne.Materials[0].Ambient = System.Drawing.Color.White;
            m_Sonne.Materials[0].Specular = System.Drawing.Color.White;
            m_Sonne.Materials[0].Emissive = System.Drawing.Color.White;
            m_Planet = ResMan.GetModel("PLANET");

            //create objects
            m_Planet01 = new Tron.Object();
            m_Planet01.Size = new Vector3(4, 4, 4);
            // This position is the final look-at target of the camera path, so the path ends
            // facing the planet.
            m_Planet01.Position = new Vector3(0, 0, 100);
            m_Corona.Texture = ResMan.GetTexture("CORONA");

            //create skybox
            m_SkyBox = new SkyBox();
            m_SkyBox.TextureList = ResMan.GetTextureSequence("SKYBOX");

            //create camera
            m_Camera = new Camera();
            m_Camera.Position = new Vector3(0, 0, 0);
            // The initial look-at is the smaller sun's centre, which matches the first keyframe's
            // LookAtEnd.
            m_Camera.LookAt = new Vector3(26, 0, 4);
            InitPathes();

            //init flare stream
            for (j = 0; j < 180; j++)
            {
                m_FlareStream[j] = new Tron.Sprite();
                // Theta is seeded with the index, so the 180 flares start spread over 0 to 179
                // degrees instead of bunched at the start of the stream.
                m_FlareStream[j].Theta = j;
                m_FlareStream[j].Texture = RandomTexture();
                // Only Direction.Z is used, in Render, as a multiplier on the billboard spin rate.
                // A zero spins not at all and negative values spin the other way.
                m_FlareStream[j].Direction = new Vector3(0, 0, Engine.RandomInt(-2, 2));
                m_FlareStream[j].Size = new Vector3(Engine.RandomFloat(1.5f, 4.7f), Engine.RandomFloat(1.5f, 4.7f), Engine.RandomFloat(1.5f, 4.7f));
            }

            //init ring
            for (j = 0; j < 250; j++)
            {
                m_Ring01[j] = new Tron.Sprite();
                m_Ring01[j].Texture = RandomTexture();
                m_Ring01[j].Size = new Vector3(Engine.RandomFloat(1.5f, 4.7f), Engine.RandomFloat(1.5f, 4.7f), Engine.RandomFloat(1.5f, 4.7f));
                // Only the Y part lasts: Render overwrites X and Z every frame but keeps this Y,
                // giving a band ±1 thick for the outer ring.
                m_Ring01[j].Position = new Vector3(0, Engine.RandomFloat(-1.0f, 1.0f), 0);
            }
            for (j = 0; j < 250; j++)
            {
                m_Ring02[j] = new Tron.Sprite();
                m_Ring02[j].Texture = RandomTexture();
                m_Ring02[j].Size = new Vector3(Engine.RandomFloat(1.0f, 2.7f), Engine.RandomFloat(1.0f, 2.7f), Engine.RandomFloat(1.0f, 2.7f));
                // The inner ring gets a thinner band (±0.5) and smaller sprites to suit its
                // smaller sun.
                m_Ring02[j].Position = new Vector3(0, Engine.RandomFloat(-0.5f, 0.5f), 0);
            }

            //init protoperanzen
            for (j = 0; j < 120; j++)
            {
                m_Protoperanzen[j] = new Tron.Sprite();
                m_Protoperanzen[j].Texture = ResMan.GetTexture("NEBEL01");
                m_Protoperanzen[j].Size = new Vector3(Engine.RandomFloat(1.0f, 2.0f), Engine.RandomFloat(1.0f, 2.0f), Engine.RandomFloat(1.0f, 2.0f));
            }

            //init fading
            m_Blend.Texture = ResMan.GetTexture("WHITE");
            m_BlendScanlines.Texture = ResMan.GetTexture("SCANLINES");
        }

        /// <summary>
        /// Picks one of a fixed set of nebula and star textures from a random value. Cases 3, 4 and
        /// 5 all map to NEBEL04, so that texture is drawn three times as often as the other
        /// nebulae. Any value outside 0 to 6 yields a null texture.
        /// </summary>
        private static Microsoft.DirectX.Direct3D.Texture RandomTexture()
        {
            int rand = Engine.RandomInt(0, 7);
            switch (rand)
            {
                case 0: return ResMan.GetTexture("NEBEL01");
                case 1: return ResMan.GetTexture("NEBEL02");
                case 2: return ResMan.GetTexture("NEBEL03");
                case 3: return ResMan.GetTexture("NEBEL04");
                case 4: return ResMan.GetTexture("NEBEL04");
                case 5: return ResMan.GetTexture("NEBEL04");
                case 6: return ResMan.GetTexture("STAR01");
                default: return null;
            }
        }

        public static void Render(float time)
        {
            //local variables
            float radius = 0;
            // One material is reused for the planet core and then the shell, and each block sets
            // all four colours before assigning it.
            Material mtrl = new Material();

            #region draw all objects
            Engine.BeginScene(System.Drawing.Color.Black);

            //setup camera
            m_Light01.Enable = true;
            // The light is enabled before SetupLights so that it is included for this frame.
            Engine.SetupLights();
            Engine.SetupCamera(m_Camera.FollowPath(time, "PATH01"));

            //draw skybox
            Engine.SetFilterNone(0);
            m_SkyBox.Render();

            //draw solar
            Engine.SetFilterTrilinear(0);
            Engine.SetFilterTrilinear(1);
            // Both stages sample with texture coordinate set 0. Stage 0 modulates the incoming
            // colour with SONNE02, and stage 1 multiplies that result with SONNE01 and scales it
            // by 4 for the large sun.
            Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("SONNE02"));
            Engine.DeviceD3D.SetTexture(1, ResMan.GetTexture("SONNE01"));
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.TextureTransform, (int)TextureTransform.Count2);
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.ColorArgument1, (int)TextureArgument.Current);
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.ColorArgument2, (int)TextureArgument.TextureColor);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.TextureTransform, (int)TextureTransform.Count2);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.TextureCoordinateIndex, 0);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate4X);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.ColorArgument1, (int)TextureArgument.Current);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.ColorArgument2, (int)TextureArgument.TextureColor);
            // The texture matrices scroll the two layers at different rates and directions to
            // animate the surface. At time 60, stage 0 is shifted by 0.5 in U and stage 1 by -0.75
            // in U and 1.5 in V.
            Engine.DeviceD3D.SetTransform(TransformType.Texture0, Tron.Math.MatrixToTex2DMatrix(Matrix.Translation(time / 120.0f, 0, 0)));
            Engine.DeviceD3D.SetTransform(TransformType.Texture1, Tron.Math.MatrixToTex2DMatrix(Matrix.Translation(time / -80.0f, time / 40.0f, 0)));
            // The large sun sits at (-40, 0, 1), the same centre used by corona 01 and ring 01.
            m_Sonne.Position = new Vector3(-40.0f, 0.0f, 1.0f);
            m_Sonne.World = Matrix.Scaling(8.0f, 8.0f, 8.0f) * Matrix.Translation(m_Sonne.Position);
            m_Sonne.Render(time, false);
            // The stage setup is repeated for the small sun with Modulate2X instead of Modulate4X,
            // different scroll speeds and a scale of 3 at (26, 0, 4).
            Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("SONNE02"));
            Engine.DeviceD3D.SetTexture(1, ResMan.GetTexture("SONNE01"));
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.TextureTransform, (int)TextureTransform.Count2);
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate);
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.ColorArgument1, (int)TextureArgument.Current);
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.ColorArgument2, (int)TextureArgument.TextureColor);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.TextureTransform, (int)TextureTransform.Count2);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.TextureCoordinateIndex, 0);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.ColorOperation, (int)TextureOperation.Modulate2X);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.ColorArgument1, (int)TextureArgument.Current);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.ColorArgument2, (int)TextureArgument.TextureColor);
            Engine.DeviceD3D.SetTransform(TransformType.Texture0, Tron.Math.MatrixToTex2DMatrix(Matrix.Translation(time / -100.0f, 0, 0)));
            Engine.DeviceD3D.SetTransform(TransformType.Texture1, Tron.Math.MatrixToTex2DMatrix(Matrix.Translation(time / 100.0f, time / 80.0f, 0)));
            m_Sonne.Position = new Vector3(26.0f, 0.0f, 4.0f);
            m_Sonne.World = Matrix.Scaling(3.0f, 3.0f, 3.0f) * Matrix.Translation(m_Sonne.Position);
            m_Sonne.Render(time, false);
            // Textures and texture transforms are cleared so the scrolling setup does not leak
            // into the skybox, planet or sprite draws that come later.
            Engine.DeviceD3D.SetTexture(0, null);
            Engine.DeviceD3D.SetTexture(1, null);
            Engine.DeviceD3D.SetTextureStageState(0, TextureStageStates.TextureTransform, (int)TextureTransform.Disable);
            Engine.DeviceD3D.SetTextureStageState(1, TextureStageStates.TextureTransform, (int)TextureTransform.Disable);

            //draw transparent planet core
            if (time >= 165.0f)
            {
                mtrl.Diffuse = System.Drawing.Color.White;
                mtrl.Ambient = System.Drawing.Color.White;
                mtrl.Emissive = System.Drawing.Color.Black;
                mtrl.Specular = System.Drawing.Color.Black;
                Engine.DeviceD3D.Material = mtrl;
                Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("PLANET01"));
                // The core's scale and position come from m_Planet01, which is 4 units at (0, 0,
                // 100).
                m_Planet.World = Matrix.Scaling(m_Planet01.Size) * Matrix.Translation(m_Planet01.Position);
                m_Planet.Render(time, false);
            }

            //draw fades
            Engine.EnableAlphablending(Blend.SourceColor, Blend.BlendFactor);
            Engine.SetFilterTrilinear(0);
            // The window length of 51.5 equals a 2-unit fade, 47.5 units held and a second 2-unit
            // fade, so 124 + 51.5 = 175.5.
            if (time >= 124.0f && time <= 175.5f)
            {
                m_BlendScanlines.FadeOut = true;
                m_BlendScanlines.FadeStayStill = 47.5f;
                m_BlendScanlines.FadeDuration = 2.0f;
                m_BlendScanlines.Fade(time);
            }
            // A short white fade covers the first two time units of the scene, ending where the
            // scanline overlay starts.
            if (time >= 122.0f && time <= 124.0f)
            {
                m_Blend.m_StartWithFadeOut = true;
                m_Blend.FadeDuration = 1.8f;
                m_Blend.Fade(time);
            }

            //draw transparent planet shell
            if (time >= 165.0f)
            {
                mtrl.Diffuse = System.Drawing.Color.FromArgb(90, 90, 90);
                mtrl.Ambient = System.Drawing.Color.Black;
                mtrl.Emissive = System.Drawing.Color.FromArgb(0, 0, 0);
                mtrl.Specular = System.Drawing.Color.FromArgb(0, 0, 0);
                Engine.DeviceD3D.Material = mtrl;
                Engine.DeviceD3D.SetTexture(0, null);
                // The shell uses scale 4.02 against the core's 4, so it sits just outside the
                // core. It is drawn blended, with a grey diffuse and no texture.
                m_Planet.World = Matrix.Scaling(4.02f, 4.02f, 4.02f) * Matrix.Translation(m_Planet01.Position);
                m_Planet.Render(time, false);
            }

            //draw corona 01
            m_Corona.Red = 255;
            m_Corona.Green = 255;
            m_Corona.Blue = 0;
            m_Corona.Position = new Vector3(-40.0f, 0.0f, 1.0f);
            // The matrix first spins the sprite about Z by 3 degrees per time unit, then turns it
            // to face the camera, then scales and moves it onto the large sun's centre.
            m_Corona.World = Matrix.RotationZ(Engine.DegToRad(time * 3.0f)) * m_Corona.LookAt(Engine.ActiveCamera.Position) * Matrix.Scaling(36.8f, 36.8f, 36.8f) * Matrix.Translation(m_Corona.Position);
            m_Corona.Render(time);

            //draw corona 02
            m_Corona.Red = 251;
            m_Corona.Green = 197;
            m_Corona.Blue = 32;
            m_Corona.Position = new Vector3(26.0f, 0.0f, 4.0f);
            m_Corona.World = Matrix.RotationZ(Engine.DegToRad(time * -3.0f)) * m_Corona.LookAt(Engine.ActiveCamera.Position) * Matrix.Scaling(13.8f, 13.8f, 13.8f) * Matrix.Translation(m_Corona.Position);
            m_Corona.Render(time);

            //draw flare stream
            for (int i = 0; i < 180; i++)
            {
                m_FlareStream[i].Alpha = 100.0f;
                // Theta advances by a fixed 0.02 degrees per Render call, not per time unit, so
                // the sweep speed depends on how often Render is called. At 180 it wraps to 0.
                m_FlareStream[i].Theta += 0.02f;
                if (m_FlareStream[i].Theta >= 180)
                {
                    m_FlareStream[i].Theta = 0.0f;
                    m_FlareStream[i].Size = new Vector3(1, 1, 1);
                }
                // Size grows linearly with Theta, from about 0.001 at 0 degrees up to 12 near 180,
                // so flares swell as they travel.
                m_FlareStream[i].Size = new Vector3(m_FlareStream[i].Theta / 15 + 0.001f, m_FlareStream[i].Theta / 15 + 0.001f, m_FlareStream[i].Theta / 15 + 0.001f);
                // X follows cos(Theta) with a radius widening from 30, while Z uses sin(2·Theta).
                // At Theta 45, X ≈ cos45°·34.5 ≈ 24.4 and Z = sin90°·9.5 = 9.5. At Theta 90 both
                // are 0.
                m_FlareStream[i].Position = new Vector3((float)System.Math.Cos(Engine.DegToRad(m_FlareStream[i].Theta)) * (30 + m_FlareStream[i].Theta / 10),
                                                        0,
                                                        (float)System.Math.Sin(Engine.DegToRad(m_FlareStream[i].Theta) * 2) * (5 + m_FlareStream[i].Theta / 10));
                // The spin rate of 2 degrees per time unit is scaled by the flare's random
                // Direction.Z before the camera-facing, size and position transforms are applied.
                m_FlareStream[i].World = Matrix.RotationZ(Engine.DegToRad(time * 2.0f) * m_FlareStream[i].Direction.Z) * m_FlareStream[i].LookAt(Engine.ActiveCamera.Position) * Matrix.Scaling(m_FlareStream[i].Size) * Matrix.Translation(m_FlareStream[i].Position);
                m_FlareStream[i].Render(time);
            }

            //draw ring 01
            for (int i = 0; i < 250; i++)
            {
                radius = 9;
                // The angle is the index i taken directly as radians, plus a time term, so the 250
                // integer-radian angles scatter round the circle. The ring has radius 9 around the
                // large sun at (-40, 1) in X/Z and turns with -0.2 rad per time unit.
                m_Ring01[i].Position = new Vector3((float)System.Math.Cos(i + time * -0.2) * radius - 40.0f,
                                                    m_Ring01[i].Position.Y,
                                                    (float)System.Math.Sin(i + time * -0.2) * radius + 1.0f);
                m_Ring01[i].World = Matrix.RotationZ(Engine.DegToRad(time * -4.0f)) * m_Ring01[i].LookAt(Engine.ActiveCamera.Position) * Matrix.Scaling(m_Ring01[i].Size) * Matrix.Translation(m_Ring01[i].Position);
                m_Ring01[i].Render(time);
            }

            //draw ring 02
            for (int i = 0; i < 250; i++)
            {
                radius = 4;
                // The inner ring has radius 4 around the small sun at (26, 4) and turns the
                // opposite way at +0.2 rad per time unit.
                m_Ring02[i].Position = new Vector3((float)System.Math.Cos(i + time * 0.2) * radius + 26.0f,
                                                    m_Ring02[i].Position.Y,
                                                    (float)System.Math.Sin(i + time * 0.2) * radius + 4.0f);
                m_Ring02[i].World = Matrix.RotationZ(Engine.DegToRad(time * -4.0f)) * m_Ring02[i].LookAt(Engine.ActiveCamera.Position) * Matrix.Scaling(m_Ring02[i].Size) * Matrix.Translation(m_Ring02[i].Position);
                m_Ring02[i].Render(time);
            }

            // Blending is switched off before the scene ends so the next scene starts from an
            // unblended state.
            Engine.DisableAlphaBlending();
            Engine.EndScene(EndSceneFlags.None);
            #endregion
        }

        public static void Exit()
        {
            // The light is left registered with the engine, but disabled, so other scenes are not
            // lit by it.
            m_Light01.Enable = false;
        }

        /// <summary>
        /// Builds PATH01 from three chained curve keyframes covering 122–128, 128–158 and 158–191.
        /// Each segment's start time is the previous start plus its run time. Each P1 equals the
        /// previous P4 and each LookAtStart equals the previous LookAtEnd, so both position and
        /// view direction stay continuous across segments.
        /// </summary>
        private static void InitPathes()
        {
            KeyFrame k = new KeyFrame();

            //path01
            m_Camera.CreatePath("PATH01");
            k.Type = KeyFrame.CURVE_TYPE;
            k.Time = 122.0f;
            k.CurveRunTime = 6.0f; //time in which path is passed
            k.LookAtStart = new Vector3(26, 0, 9);
            k.LookAtEnd = new Vector3(26, 0, 4);
            k.P1 = new Vector3(3.70f, 0.0f, 3.4f);
            k.P2 = new Vector3(5.00f, 0.0f, 5.0f);
            k.P3 = new Vector3(8.00f, 0.0f, 5.7f);
            k.P4 = new Vector3(15, 0.0f, 9);
            // The same KeyFrame instance is reused and changed for each segment, so a clone is
            // added each time. Adding k itself would let later changes rewrite earlier segments.
            m_Camera.AddKeyFrame("PATH01", k.Clone());
            k.Type = KeyFrame.CURVE_TYPE;
            k.Time = k.Time + k.CurveRunTime;
            k.CurveRunTime = 30.0f;
            k.LookAtStart = new Vector3(26, 0, 4);
            k.LookAtEnd = new Vector3(-40, 0, 1);
            k.P1 = new Vector3(15, 0.0f, 9);
            k.P2 = new Vector3(53, 3.5f, 35);
            k.P3 = new Vector3(50, 5.5f, -3);
            k.P4 = new Vector3(-3, 8.5f, -15);
            m_Camera.AddKeyFrame("PATH01", k.Clone());
            k.Type = KeyFrame.CURVE_TYPE;
            k.Time = k.Time + k.CurveRunTime;
            k.CurveRunTime = 33.0f;
            k.LookAtStart = new Vector3(-40, 0, 1);
            // The last segment turns the view from the large sun to (0, 0, 100), the planet's
            // position, which the planet occupies from time 165.
            k.LookAtEnd = new Vector3(0, 0, 100);
            k.P1 = new Vector3(-3, 8.5f, -15);
            k.P2 = new Vector3(-78, 4.5f, -45);
            k.P3 = new Vector3(-82, 3, 46);
            k.P4 = new Vector3(-10.5f, 1.2f, 2);
            m_Camera.AddKeyFrame("PATH01", k.Clone());
        }
    }
}
