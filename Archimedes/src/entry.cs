/*
 * Creates an 800x600 Direct3D device for the demo form, initialises the demo and runs it from time
 * 0. Any exception is shown in a Tron.Exception dialog before the application exits.
 */
using System;
using System.Windows.Forms;


namespace Archimedes
{
	public class Entry
	{
		public static Demo demo       = new Demo();
		public static string m_PathGFX     = @"./DATA/GFX/";
		public static string m_PathMODELS  = @"./DATA/MODELS/";
		public static string m_PathSOUNDS  = @"./DATA/SOUNDS/";
		public static string m_PathTEXT    = @"./DATA/GFX/TEXT/";
		public static string m_PathCREDITS = @"./DATA/GFX/CREDITS/";

		[STAThread]
		static void Main()
		{
			try
			{			
				Tron.Engine.InitD3D(800,600,demo,false);
				demo.Init();
				demo.Run( 0 );
			}
			/* catch DirectX - errors etc */
			catch(Exception e)
			{										
				Tron.Exception err = new Tron.Exception(e);
				err.ShowDialog();
			}

			Application.Exit();
		}
	}	
}
