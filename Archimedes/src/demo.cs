/*
 * Hosts the demo in a borderless form. Init sets up the camera, input, projection, frame cap,
 * music and every scene. Run then loops until Quit is set, taking time from the music position and
 * handing each frame to the scene whose time window contains it.
 */
using System;
using System.Windows.Forms;
using Tron;
using DX     = Microsoft.DirectX;
using DInput = Microsoft.DirectX.DirectInput;
using Math   = System.Math;
using Timer  = Tron.Timer;

namespace Archimedes
{	
	public class Demo : Form
	{
		bool m_Quit   = false;
		float m_Time   = 0.0f;		
		Music m_Music  = null;
		Input m_Input_Keyboard = null;
		Input m_Input_Mouse    = null;
		Camera	m_Camera = null;

		public bool Quit			{ get { return m_Quit;  } set {  m_Quit   = value; } }
		public float Time			{ get { return m_Time;  } set {  m_Time  = value; } }
		public Music Music			{ get {  return m_Music;} set {   m_Music =  value; } } 
		public Camera Camera		{ get {  return m_Camera;} set {   m_Camera =  value; } } 

		public Demo()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "Demo";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		}
		/// <summary>
		/// Setting m_Quit here ends the Run loop once the form is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
			m_Quit = true;
		}

		/// <summary>
		/// Builds LookAt as a unit vector from Rotation and UpDown in degrees, e.g. 0 and 0 give
		/// (0,0,1). It uses the angles from before this frame's mouse movement, so a turn shows one
		/// frame later. W and S move the camera 0.6 units along it per frame.
		/// </summary>
		void ProcessInput()
		{			
			DInput.MouseState mouse = m_Input_Mouse.GetMouseState();
						
			m_Camera.LookAt     = new DX.Vector3((float)(Math.Sin(Engine.DegToRad(m_Camera.Rotation)) * Math.Cos(Engine.DegToRad(m_Camera.UpDown))),
				(float)(Math.Sin(Engine.DegToRad(m_Camera.UpDown))),(float)(Math.Cos(Engine.DegToRad(m_Camera.Rotation)) * Math.Cos(Engine.DegToRad(m_Camera.UpDown))));
			m_Camera.Rotation  += mouse.X * 0.6f;
			m_Camera.UpDown    += mouse.Y *-0.6f;

			if( m_Input_Keyboard.GetKeyboardState()[DInput.Key.Escape] )
					m_Quit = true;
			
			if( m_Input_Keyboard.GetKeyboardState()[DInput.Key.W] )
				m_Camera.Position += m_Camera.LookAt * 0.6f;
			
			if( m_Input_Keyboard.GetKeyboardState()[DInput.Key.S] )
				m_Camera.Position -= m_Camera.LookAt * 0.6f;
			
			if( m_Input_Keyboard.GetKeyboardState()[DInput.Key.F12] )
				Engine.ScreenShot();
		}

		public void Init()		
		{	
			// Called before the input devices are created, since they are bound to the form's
			// Handle.
			Show();
			
			m_Camera = new Camera();
			m_Camera.UserControled = true;
			
			m_Input_Keyboard	 = new Input(Handle,InputDeviceType.KEYBOARD);
			m_Input_Mouse	     = new Input(Handle,InputDeviceType.MOUSE   );			

			Time                 = 0;			

			Engine.ProjectionMatrix = DX.Matrix.PerspectiveFovLH( 0.785f,	// Vertical Field Of View in radians 
				1.3f,									// Aspect Ratio
				0.05f,									// nearclipping
				1000.0f);								// farclipping
		
			Engine.ActiveCamera	= Camera;
			Engine.MaxFPS		= 25;

			Engine.HideCursor();

			Loader.Run();
			//
			// init music
			//
			Music = ResMan.GetMusic("MUSIC");
			//
			// effect inits
			//
			Intro.Init();
			Universe.Init();
			FogWarp.Init();
			SolarSystem.Init();
			Asteroid.Init();
		}
		public void Run( float position )
		{
			Music.Play( position );

			while(!Quit)
			{	
				int starttime = Environment.TickCount;

				Timer.LoopStart();
		
				ProcessInput();
						
				Render(Time);
		
				Timer.LoopEnd();

				// Time follows the music position, which keeps the scenes in sync with it; it is
				// read after rendering, so each frame draws the previous position.
				Time = Music.Pos;						
				if( Time >= 260 )
					Quit = true;

				Engine.LimiterFPS( starttime );
								
				Application.DoEvents();
			}

			Music.Stop();
			Application.Exit();
		}
		/// <summary>
		/// Chooses a scene by time window; each later window calls the previous scene's Exit on
		/// every frame before rendering. A time below 0 or from 260 on draws nothing.
		/// </summary>
		void Render(float time)
		{				
			if( (time >= 0) && (time < 84.8f) )
			{
				Universe.Render(time);
			}		
			else
			if( (time >= 84.8f) && (time < 122) )
			{
				Universe.Exit();
				FogWarp.Render(time);
			}
			else
			if( (time >= 122) && (time < 191) )
			{
				FogWarp.Exit();
				SolarSystem.Render(time);
			}
			else
			if( (time >= 191) && (time < 260) )
			{
				SolarSystem.Exit();
				Asteroid.Render(time);
			}
		}
	}
}
