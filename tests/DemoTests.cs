/*
 * Drives the shared demo from Entry.demo through a timed run to its end, the asteroid scene's
 * sprite placement, key taps that move the camera, save numbered screenshots and quit, and the
 * exception dialog's views and saved report. The class sits in the "Demo" xUnit collection, so its
 * tests do not run in parallel with the other classes in that collection, which share the same
 * static engine and demo state.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Archimedes;
using Microsoft.DirectX;
using Tron;
using Xunit;

namespace Tests
{
	[Collection("Demo")]
	public class DemoTests
	{
		[Fact]
		public void Demo_plays_from_a_start_position_to_the_end_and_quits()
		{
			Demo demo = Entry.demo;
			// Quit is cleared first because Entry.demo is shared and another test may have left it
			// set.
			demo.Quit = false;

			// Starting 259.5 s in, the demo is expected to reach its end by 260–261 s of demo
			// time, set Quit itself and leave the music at position 0.
			demo.Run(259.5f);

			Assert.True(demo.Quit);
			Assert.InRange(demo.Time, 260f, 261f);
			Assert.Equal(0, demo.Music.Pos);
		}

		[Fact]
		public void Asteroid_scene_draws_each_rock_at_its_own_particle()
		{
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
			Asteroid.Render(200);

			ParticleAsteroid[] rocks = (ParticleAsteroid[])typeof(Asteroid).GetField("m_Rocks", flags).GetValue(null);
			Tron.Sprite[] sprites = (Tron.Sprite[])typeof(Asteroid).GetField("m_SpriteRocks", flags).GetValue(null);
			Model asteroid = (Model)typeof(Asteroid).GetField("m_Asteroid", flags).GetValue(null);
			for (int i = 0; i < rocks.Length; i++)
			{
				// Expected spot: asteroid position plus the rock's offset minus its direction,
				// moved 9.5 back on Z, matched against the translation row M41–M43.
				Vector3 drawn = asteroid.Position + rocks[i].Position - rocks[i].Direction - new Vector3(0, 0, 9.5f);
				Assert.Equal(drawn.X, sprites[i].World.M41, 3);
				Assert.Equal(drawn.Y, sprites[i].World.M42, 3);
				Assert.Equal(drawn.Z, sprites[i].World.M43, 3);
			}
		}

		[Fact]
		public void Demo_keys_move_the_camera_save_numbered_screenshots_and_end_the_loop()
		{
			Demo demo = Entry.demo;
			string dir = Helpers.NewDirectory();
			Vector3 start = demo.Camera.Position;
			Helpers.Tap(demo, Keys.W);
			Helpers.Tap(demo, Keys.F12);
			Helpers.Tap(demo, Keys.Escape);
			demo.Quit = false;

			Helpers.InDirectory(dir, delegate
			{
				// F12 during Run is expected to write Shot1.jpg and the direct ScreenShot call
				// Shot2.jpg, both into dir.
				demo.Run(0);
				Engine.ScreenShot();
			});

			Assert.True(demo.Quit);
			Assert.True(demo.Time < 1);
			Vector3 step = demo.Camera.Position - start;
			Vector3 view = demo.Camera.LookAt;
			Assert.Equal(0.6, System.Math.Sqrt(Vector3.Dot(step, step)), 4);
			Assert.Equal(1, System.Math.Sqrt(Vector3.Dot(view, view)), 4);
			// A 0.6 step, a unit view vector and a dot product of 0.6 give cos = 0.6 / (0.6 × 1) =
			// 1, so W moved the camera straight along its view.
			Assert.Equal(0.6, Vector3.Dot(step, view), 4);
			Assert.True(File.Exists(Path.Combine(dir, "Shot1.jpg")));
			Assert.True(File.Exists(Path.Combine(dir, "Shot2.jpg")));
		}

		[Fact]
		public void Exception_dialog_shows_each_view_saves_the_report_and_OK_closes_it()
		{
			System.Exception error = Assert.ThrowsAny<System.Exception>(() => ResMan.LoadTexture("NOFILE", "./NODATA/GFX/LOGO.JPG"));
			Tron.Exception dialog = new Tron.Exception(error);
			ComboBox views = (ComboBox)dialog.Controls["m_CMBMain"];
			TextBox text = (TextBox)dialog.Controls["m_TXTMain"];
			string dir = Helpers.NewDirectory();
			dialog.Show();

			string[] expected = { error.ToString(), error.Message, error.GetType().ToString(), error.StackTrace };
			// Index 0 shows the full ToString, 1 the message, 2 the type name and 3 the stack
			// trace; line endings are normalised so only the text is compared.
			for (int i = 0; i < expected.Length; i++)
			{
				views.SelectedIndex = i;
				Assert.Equal(expected[i].Replace("\r\n", "\n"), text.Text.Replace("\r\n", "\n"));
			}
			Helpers.InDirectory(dir, delegate { ((Button)dialog.Controls["m_BTNSAVE"]).PerformClick(); });
			((Button)dialog.Controls["m_BTNOK"]).PerformClick();

			string report = File.ReadAllText(Path.Combine(dir, "Exception.html"));
			Assert.Contains(error.Message, report);
			Assert.Contains(error.GetType().ToString(), report);
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
			dialog.Dispose();
		}
	}
}
