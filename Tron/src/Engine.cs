/*
 * Engine is a static hub around one Direct3D device and the render state that goes with it.
 * InitD3D must run first: it creates the device, the letterbox sprites and texture, seeds the
 * random generator and starts Timer. Most other members read DeviceD3D or m_Rnd and fail before
 * that. A frame runs BeginScene, then drawing, then EndScene, which draws optional overlays and
 * presents; LimiterFPS can then hold the loop to the frame budget. Lights are registered by name
 * in a shared table and copied into device slots by SetupLights, while SetupCamera builds the view
 * matrix from a camera.
 */
namespace Tron
{
	using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Text;
    using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;
    using System.Collections;
    using System.IO;

    public class Engine
    {
		#region Members
        /// <summary>
        /// Null until InitD3D creates it, so every member that goes through DeviceD3D needs InitD3D
        /// to have run.
        /// </summary>
        private static Device m_DeviceD3D = null;
        private static Control m_RenderTarget = null;
        private static Camera m_ActiveCamera = null;
		private static Matrix m_ProjectionMatrix;
        private static System.Random m_Rnd = null;
        private static Microsoft.DirectX.Direct3D.Sprite m_UpperCinemaLine = null;
        private static Microsoft.DirectX.Direct3D.Sprite m_BottomCinemaLine = null;
        private static Texture m_CinemaTexture = null;
        /// <summary>
        /// Pixel height of each letterbox bar, computed once in InitD3D from the render target
        /// size; resizing the control later does not update it.
        /// </summary>
        private static float m_CinemaBorderHeight = 0;
        /// <summary>
        /// Lights keyed by name. The table's enumeration order, not insertion order, decides which
        /// device slot each light gets in SetupLights.
        /// </summary>
        private static Hashtable m_Lights = new Hashtable();
        /// <summary>
        /// The default 25 caps the loop at 40 frames per second.
        /// </summary>
        private static int m_FrameMilliseconds = 25;
        // Device slots the last SetupLights filled, so the next call can turn off those it no longer fills.
        private static int m_LightSlots = 0;
        #endregion

        #region " Properties "
        public static Device DeviceD3D
        {
            get { return m_DeviceD3D; }
        }

        public static Matrix ProjectionMatrix
        {
            get{ return m_ProjectionMatrix; }
            // The setter also pushes the matrix to the device at once, so it needs the device to
            // exist.
            set 
			{ 
				m_ProjectionMatrix = value;
				DeviceD3D.Transform.Projection = m_ProjectionMatrix;
			}
        }
		
        public static Camera ActiveCamera
        {
            set {m_ActiveCamera = value;}
            get {return m_ActiveCamera;}
        }
        
        public static Control RenderTarget
        {
            get {return m_RenderTarget;}
        }
        
        /// <summary>
        /// Both directions use integer division. Setting 60 stores 1000/60 = 16 ms, and the getter
        /// then reads 1000/16 = 62. A value of 0 on either side throws DivideByZeroException.
        /// </summary>
        public static int MaxFPS
        {
            get {return (1000/m_FrameMilliseconds);}
            set {m_FrameMilliseconds = (1000 / value);}
        }
        #endregion 


        #region " Methods "
		
        /// <summary>
        /// Resizes the control to width x height and builds a hardware device with one back buffer
        /// of that size in the adapter's current display format, plus a 16-bit depth buffer. A null
        /// target throws before any state changes.
        /// </summary>
        public static void InitD3D(int width, int height, Control renderTarget, bool windowed)
        {
            if(renderTarget == null)
                throw new System.Exception("No RenderTarget!");

            PresentParameters parms = new PresentParameters();

            m_RenderTarget = renderTarget;

            renderTarget.Width = width;
            renderTarget.Height = height;

            // A control with a parent is always windowed, and the windowed flag is ignored; only a
            // top-level control can go fullscreen.
            if(m_RenderTarget.Parent != null)
                parms.Windowed = true;	
            else
                parms.Windowed = windowed;

            parms.DeviceWindow = renderTarget;
            parms.SwapEffect = SwapEffect.Copy;
            parms.BackBufferCount = 1;

            parms.BackBufferWidth = width;
            parms.BackBufferHeight = height;

            // Format
            parms.BackBufferFormat = Manager.Adapters[0].CurrentDisplayMode.Format;

            // Use a stencil buffer with depth of 16 bits.
            parms.EnableAutoDepthStencil = true;

            parms.AutoDepthStencilFormat = DepthFormat.D16;

            m_DeviceD3D = new Device(Manager.Adapters[0].Adapter, DeviceType.Hardware, renderTarget, CreateFlags.HardwareVertexProcessing, parms);
            // The fixed seed 100 makes every run produce the same random sequence.
            m_Rnd = new Random(100);
            m_UpperCinemaLine = new Microsoft.DirectX.Direct3D.Sprite(m_DeviceD3D);
            m_BottomCinemaLine = new Microsoft.DirectX.Direct3D.Sprite(m_DeviceD3D);

            // For an 800x600 target, 800*9/16 = 450, so each bar is (600-450)/2 = 75 pixels.
            // Targets wider than 16:9 give a negative value.
            m_CinemaBorderHeight = (m_RenderTarget.Height - m_RenderTarget.Width*9f/16f)/2f;

            // This small managed texture is only ever stretched over the bar rectangles in
            // EndScene.
            m_CinemaTexture = new Texture(m_DeviceD3D, 16, 16, 0, 0, Format.X8R8G8B8, Pool.Managed);

            //Init System Timer
            Timer.Init();

            //Start System Timer
            Timer.Start();
        }


        public static int RandomInt(int min, int max)
        {
            // Random.Next excludes max, so RandomInt(0, 3) returns 0, 1 or 2.
            return m_Rnd.Next(min, max);
        }

        public static Vector3 RandomVector3(float min, float max)
        {
            return new Vector3(Engine.RandomFloat(min, max),
                                Engine.RandomFloat(min, max),
                                Engine.RandomFloat(min, max));
        }

        public static Vector3 RandomVector3(float minX, float maxX, float minY, float maxY, float minZ, float maxZ)
        {
            return new Vector3(Engine.RandomFloat(minX, maxX),
                                Engine.RandomFloat(minY, maxY),
                                Engine.RandomFloat(minZ, maxZ));
        }

        /// <summary>
        /// Get a random number between min and max.
        /// </summary>
        /// <param name="min">The minimum size.</param>
        /// <param name="max">The maximum size.</param>
        /// <returns>Random number.</returns>
        public static float RandomFloat(float min, float max)
        {
            // Next() % 10001 gives 0..10000, so the fraction runs from 0 to 1 in steps of 0.0001
            // and includes both ends. For min 2, max 4 and a draw of 5000, the result is 2 + 2*0.5
            // = 3.
            return (min + (max - min) * (((m_Rnd.Next() % 10001) / 10000.0f)));
        }
 
        #region " Camera "
        /// <summary>
        /// Also makes the camera the active one that EndScene's info overlay reads. For a
        /// user-controlled camera, LookAt is a direction added to Position: position (0,0,-10) with
        /// LookAt (0,0,1) targets (0,0,-9). Otherwise LookAt is the target point itself.
        /// </summary>
        public static void SetupCamera(Camera camera)
        {
            m_ActiveCamera = camera;

            if(camera.UserControled)
                DeviceD3D.Transform.View = Matrix.LookAtLH(m_ActiveCamera.Position, 
                                                           m_ActiveCamera.Position + m_ActiveCamera.LookAt, 
                                                           m_ActiveCamera.Up);
            else
                DeviceD3D.Transform.View = Matrix.LookAtLH(m_ActiveCamera.Position, 
                                                           m_ActiveCamera.LookAt, 
                                                           m_ActiveCamera.Up);
        }
        #endregion

        #region " Lights "
        /// <summary>
        /// Fills device light slots 0, 1, 2 and so on in table order, copying each light's
        /// parameters and Enable flag. Lighting is switched on even when the table is empty.
        /// </summary>
        public static void SetupLights()
        {	
            short index = -1;
            IDictionaryEnumerator enumerator = m_Lights.GetEnumerator();

            DeviceD3D.RenderState.Lighting = true;

            while (enumerator.MoveNext()) 
            {		
				index++;
				// Matching is on the exact full type name, so a subclass of these lights falls to
				// default. The index-- there keeps it from using up a slot.
				switch(enumerator.Value.GetType().ToString()) 
				{
					case "Tron.PointLight":
						PointLight pointLight = (PointLight)enumerator.Value;
						DeviceD3D.Lights[index].FromLight(pointLight.GetLight());
						
						if(pointLight.Enable)
							DeviceD3D.Lights[index].Enabled = true;
						else
							DeviceD3D.Lights[index].Enabled = false;
						break;
	
					case "Tron.DirectionalLight":
						DirectionalLight directionalLight = (DirectionalLight)enumerator.Value;
						DeviceD3D.Lights[index].FromLight(directionalLight.GetLight());
						
						if(directionalLight.Enable)
							DeviceD3D.Lights[index].Enabled = true;
						else
							DeviceD3D.Lights[index].Enabled = false;
						break;
	
					case "Tron.SpotLight":
						SpotLight spotLight = (SpotLight)enumerator.Value;
						DeviceD3D.Lights[index].FromLight(spotLight.GetLight());
						
						if(spotLight.Enable)
							DeviceD3D.Lights[index].Enabled = true;
						else
							DeviceD3D.Lights[index].Enabled = false;
						break;
					default:
						index--;
						break;
				}
            }
            // Turns off slots that the previous call filled and this one did not. For example, 3
            // slots before and 2 now disables slot 2 and stores 2. An empty table leaves index at
            // -1, so m_LightSlots becomes 0.
            for(int i = index + 1; i < m_LightSlots; i++)
                DeviceD3D.Lights[i].Enabled = false;
            m_LightSlots = index + 1;
        }
        #endregion
        
        #region " Math-Tools "
        public static float RadToDeg(float value)
        {
            // 57.29578 is 180/pi, and 0.017453292 below is pi/180.
            return value*57.29578f;
        }
        
        public static float DegToRad(float value)
        {
            return value*0.017453292f;
        }
        #endregion
        
        #region " Effects "
        /// <summary>
        /// Depth writes go off while blending, so translucent geometry does not block what is drawn
        /// behind it afterwards. DisableAlphaBlending turns both back, so calls should be paired.
        /// </summary>
        public static void EnableAlphablending(Blend source, Blend destination)
        {
            DeviceD3D.RenderState.AlphaBlendEnable = true;
            DeviceD3D.RenderState.ZBufferWriteEnable = false;
            DeviceD3D.RenderState.SourceBlend = source;
            DeviceD3D.RenderState.DestinationBlend = destination;
        }
        
        public static void DisableAlphaBlending()
        {
            DeviceD3D.RenderState.AlphaBlendEnable = false;
            DeviceD3D.RenderState.ZBufferWriteEnable = true;
        }
        
        public static void SetBlendFactor(Color color)
        {
            DeviceD3D.RenderState.BlendFactor = color;	
        }
        
        public static void SetFilterNearesPoint(int stage)
        {
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MinFilter, (int)TextureFilter.Point);
	        DeviceD3D.SetSamplerState(stage, SamplerStageStates.MagFilter, (int)TextureFilter.Point);
	        DeviceD3D.SetSamplerState(stage, SamplerStageStates.MipFilter, (int)TextureFilter.Point);
        }

        /// <summary>
        /// Sets only the min and mag filters and leaves the mip filter as a previous call set it.
        /// </summary>
        public static void SetFilterBilinear(int stage)
        {
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MagFilter, (int)TextureFilter.Linear);
	        DeviceD3D.SetSamplerState(stage, SamplerStageStates.MinFilter, (int)TextureFilter.Linear);
        }

        public static void SetFilterNone(int stage)
        {
		    DeviceD3D.SetSamplerState(stage, SamplerStageStates.MinFilter, (int)TextureFilter.None);
	        DeviceD3D.SetSamplerState(stage, SamplerStageStates.MagFilter, (int)TextureFilter.None);
	        DeviceD3D.SetSamplerState(stage, SamplerStageStates.MipFilter, (int)TextureFilter.None);
        }

        public static void SetFilterTrilinear(int stage)
        {
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MagFilter, (int)TextureFilter.Linear);
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MinFilter, (int)TextureFilter.Linear);
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MipFilter, (int)TextureFilter.Linear);
        }

        public static void SetFilterAnisotropic(int stage)
        {
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MagFilter, (int)TextureFilter.Anisotropic);
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MinFilter, (int)TextureFilter.Anisotropic);
            DeviceD3D.SetSamplerState(stage, SamplerStageStates.MipFilter, (int)TextureFilter.Linear);
	        // Uses the highest anisotropy the device reports.
	        DeviceD3D.SetSamplerState(stage, SamplerStageStates.MaxAnisotropy, DeviceD3D.DeviceCaps.MaxAnisotropy);
        }
        #endregion


        #region " Render "
        public static void BeginScene(System.Drawing.Color clearColor)
        {
            // Clears colour and depth, with depth set to 1.0 (farthest), before the scene opens.
            // Each BeginScene needs a matching EndScene.
            DeviceD3D.Clear(ClearFlags.Target | ClearFlags.ZBuffer , clearColor, 1.0f, 0);
            DeviceD3D.BeginScene();
        }

        /// <summary>
        /// Cinematic draws the letterbox bars and ShowInfo the debug text. The overlay reads
        /// ActiveCamera, which must then be set.
        /// </summary>
        public static void EndScene(EndSceneFlags flags)
        {
            StringBuilder camText = new StringBuilder();
            
            if(flags != EndSceneFlags.None)
            {
                // Both bars use one sprite batch and the same width x border-height rectangle. The
                // first sits at the origin and the second is offset down to Height - border; at
                // 800x600 that is y = 525.
                if((flags & EndSceneFlags.Cinematic) == EndSceneFlags.Cinematic)
                {
                    m_UpperCinemaLine.Begin(SpriteFlags.None);
                    m_UpperCinemaLine.Draw(m_CinemaTexture, new System.Drawing.Rectangle(0,0, 
                                                                        m_RenderTarget.Width, 
                                                                        (int)m_CinemaBorderHeight), 
                                                                        new Vector3(), 
                                                                        new Vector3(), 
                                                                        Color.White);

                    m_UpperCinemaLine.Draw(m_CinemaTexture, new System.Drawing.Rectangle(0,0, 
                                                                        m_RenderTarget.Width, 
                                                                        (int)m_CinemaBorderHeight), 
                                                                        new Vector3(), 
                                                                        new Vector3(0,
                                                                                    m_RenderTarget.Height - m_CinemaBorderHeight,
                                                                                    0),	
                                                                        Color.Black);
                    
                    m_UpperCinemaLine.End();
                }
	
                if((flags & EndSceneFlags.ShowInfo) == EndSceneFlags.ShowInfo)
                {
                    // The three info lines sit at y = 1, 15 and 30 in the top-left corner, inside
                    // the upper bar when Cinematic is also set.
                    Text.DrawText("FPS: "+Timer.FPS, 1, 1, Color.White);
                    Text.DrawText("FRAMETIME: "+Timer.FrameTime, 1, 15, Color.White);

                    camText.Append("CAMERA: ");
                    camText.Append(" POS("+ActiveCamera.Position.X+"/"+ActiveCamera.Position.Y+"/"+ActiveCamera.Position.Z+")");
                    camText.Append(" - LOOKAT("+ActiveCamera.LookAt.X+"/"+ActiveCamera.LookAt.Y+"/"+ActiveCamera.LookAt.Z+")");
                    camText.Append(" - UP("+ActiveCamera.Up.X+"/"+ActiveCamera.Up.Y+"/"+ActiveCamera.Up.Z+")");
                    Text.DrawText(camText.ToString(), 1, 30, Color.White);
                }
            }

            // These run for every flag value, including None, so EndScene always closes the scene
            // and presents the frame.
            DeviceD3D.EndScene();
            DeviceD3D.Present();
        }
		
		/// <summary>
		/// Only the three known light types are stored; any other type is silently ignored.
		/// Hashtable.Add throws ArgumentException if the name is already used.
		/// </summary>
		public static void AddLight(string name, Light light)
		{
		    switch(light.GetType().ToString()) 
		    {
				case "Tron.PointLight":
				    m_Lights.Add(name, light);
				    break;
	
				case "Tron.DirectionalLight":
				    m_Lights.Add(name, light);
				    break;
	
				case "Tron.SpotLight":
				    m_Lights.Add(name, light);
				    break;
		    }
		}
		
		/// <summary>
		/// Tries Shot1.jpg through Shot9999.jpg in the working directory and saves the back buffer
		/// as JPEG under the first name that is not taken. If Shot1 and Shot2 exist, it writes
		/// Shot3. If all are taken, nothing is saved.
		/// </summary>
		public static void ScreenShot()
        {
            for(int i = 1; i < 10000; i++)
            {

                if(!File.Exists("Shot"+i+".jpg"))
                {
                    Surface surface = DeviceD3D.GetBackBuffer(0, 0, BackBufferType.Mono);
                    SurfaceLoader.Save ("Shot"+i+".jpg", ImageFileFormat.Jpg, surface);
                    surface.Dispose();
                    break;			
                }
            }	
        }
		
		public static void HideCursor()
        {
            RenderTarget.Cursor.Dispose();
        }
		
		/// <summary>
		/// A missing name is ignored. A removed light stays lit in its device slot until the next
		/// SetupLights switches that slot off.
		/// </summary>
		public static void RemoveLight(string name)
        {
            m_Lights.Remove(name);
        }
		
		public static void RemoveLights()
        {
            m_Lights.Clear();
        }
        
        public static Light GetLight(string name)
        {
            // An unknown name yields null, because the Hashtable indexer returns null for missing
            // keys.
            return (Tron.Light)m_Lights[name];
        }

        /// <summary>
        /// Spins until m_FrameMilliseconds have passed since loopStartTime, which must come from
        /// Environment.TickCount. The loop keeps the CPU busy while it waits.
        /// </summary>
        public static void LimiterFPS(float loopStartTime)
        {
            // With a start of 1000 and the default 25 ms budget, the loop exits once TickCount
            // reaches 1025.
            while(Environment.TickCount - loopStartTime < m_FrameMilliseconds)
            {}
        }
        #endregion
        #endregion
    }
}
