using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Archimedes;
using Tron;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Joins the demo as Entry.Main does: the device on the demo form, then Demo.Init, which loads
	/// DATA and every scene. All tests share this one device.
	/// </summary>
	public class DemoFixture
	{
		public DemoFixture()
		{
			Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
			Engine.InitD3D(800, 600, Entry.demo, false);
			Entry.demo.Init();
		}
	}

	[CollectionDefinition("Demo")]
	public class DemoCollection : ICollectionFixture<DemoFixture>
	{
	}

	static class Helpers
	{
		/// <summary>
		/// Raises a control's own event method, as a key press or mouse move on it does.
		/// </summary>
		public static void Raise(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		public static void Tap(Control control, Keys key)
		{
			Raise(control, "OnKeyDown", new KeyEventArgs(key));
			Raise(control, "OnKeyUp", new KeyEventArgs(key));
		}

		public static string NewDirectory()
		{
			string dir = Path.Combine(Path.GetTempPath(), "tron-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Runs the action with the working directory set to dir.
		/// </summary>
		public static void InDirectory(string dir, Action action)
		{
			string cwd = Environment.CurrentDirectory;
			Environment.CurrentDirectory = dir;
			try
			{
				action();
			}
			finally
			{
				Environment.CurrentDirectory = cwd;
			}
		}
	}
}
