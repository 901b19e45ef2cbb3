using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Tron;

namespace TronExample
{
	/// <summary>
	/// The caller's part of the Tron library on a plain form: a frame with the letterbox bars and
	/// the FPS, frame time and camera text, the Debugger with messages, tasks and two XML entries
	/// under one name, and the Settings window.
	/// </summary>
	public class Example
	{
		[STAThread]
		static void Main()
		{
			Form form = new Form();
			form.Text = "Tron - Example";
			form.Show();
			Engine.InitD3D(640, 480, form, true);

			Camera camera = new Camera();
			camera.Position = new Vector3(0, 0, -5);
			camera.LookAt = new Vector3(0, 0, 1);
			camera.Up = new Vector3(0, 1, 0);

			// The frame is drawn again whenever the window is painted.
			form.Paint += delegate
			{
				Tron.Timer.LoopStart();
				Engine.BeginScene(Color.SteelBlue);
				Engine.SetupCamera(camera);
				Engine.EndScene(EndSceneFlags.Cinematic | EndSceneFlags.ShowInfo);
				Tron.Timer.LoopEnd();
			};

			Debugger debugger = new Debugger();
			debugger.Start("Example");
			debugger.Message("Device created at 640x480");
			debugger.StartTask("Show the frame until the window closes");
			debugger.EndTask(debugger.StartTask("Set up the camera"));
			debugger.AddXML("Camera", "<camera><position x='0' y='0' z='-5'/></camera>");
			debugger.AddXML("Camera", "<camera><lookat x='0' y='0' z='1'/></camera>");

			new Settings().Show();
			Application.Run(form);
		}
	}
}
