/*
 * Checks the engine's pieces by what they leave on the shared Direct3D device: bound vertex and
 * index buffers, material colours, light slots, projection, last drawn texture and back-buffer
 * pixels. ReadFloats pulls raw vertex data from a locked buffer so layouts can be compared by
 * value. The timer, the light table by name, and the angle, frame-rate and random helpers are
 * checked alongside.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using Thread = System.Threading.Thread;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Tron;
using Xunit;

namespace Tests
{
	[Collection("Demo")]
	public class EngineTests
	{
		static Device Device { get { return Engine.DeviceD3D; } }

		/// <summary>
		/// Locks the whole buffer, seeks to vertex × stride bytes and reads count consecutive
		/// 32-bit floats; vertex 2 with stride 24 starts at byte 48.
		/// </summary>
		static float[] ReadFloats(VertexBuffer vb, int vertex, int stride, int count)
		{
			BinaryReader reader = new BinaryReader(vb.Lock(0, 0, LockFlags.None));
			reader.BaseStream.Position = vertex * stride;
			float[] values = new float[count];
			for (int i = 0; i < count; i++)
				values[i] = reader.ReadSingle();
			return values;
		}

		[Fact]
		public void Sprite_renders_from_its_own_unit_quad_and_index_buffer()
		{
			Tron.Sprite sprite = new Tron.Sprite();

			sprite.Render(0);

			VertexBuffer vb = Device.GetStreamSource(0);
			Assert.Equal(4, vb.Count);
			for (int i = 0; i < 4; i++)
			{
				float[] position = ReadFloats(vb, i, 24, 3);
				// Each 24-byte vertex starts with its position; corners at ±0.5 in x and y with z
				// 0 form a unit quad centred on the origin.
				Assert.Equal(0.5f, System.Math.Abs(position[0]));
				Assert.Equal(0.5f, System.Math.Abs(position[1]));
				Assert.Equal(0f, position[2]);
			}
			Assert.Equal(new short[] { 0, 1, 2, 0, 2, 3 }, (short[])Device.Indices.Data);
		}

		[Fact]
		public void Animated_sprite_steps_through_its_frames_in_name_order_and_stays_on_the_last()
		{
			string dir = Helpers.NewDirectory();
			// Files are written out of name order, so getting red, lime, blue shows frames follow
			// F1, F2, F3 by name.
			string[] names = { "F3.PNG", "F1.PNG", "F2.PNG" };
			Color[] colors = { Color.Blue, Color.Red, Color.Lime };
			for (int i = 0; i < names.Length; i++)
				using (Bitmap frame = new Bitmap(2, 2))
				{
					using (Graphics g = Graphics.FromImage(frame))
						g.Clear(colors[i]);
					frame.Save(Path.Combine(dir, names[i]));
				}
			ResMan.LoadTextureSequence("TEST_FRAMES", dir);
			Tron.Sprite sprite = new Tron.Sprite();
			sprite.TextureSequence = ResMan.GetTextureSequence("TEST_FRAMES");
			sprite.FPS = 10;

			Color[] expected = { Color.Red, Color.Lime, Color.Blue, Color.Blue, Color.Blue };
			// At 10 FPS a frame lasts 0.1 s: 0 gives F1, 0.15 F2, 0.25 F3, while 0.35 and 0.45
			// would be frames 3 and 4, past the last of three, so F3 stays.
			float[] times = { 0f, 0.15f, 0.25f, 0.35f, 0.45f };
			for (int i = 0; i < times.Length; i++)
			{
				sprite.Render(times[i]);
				Assert.Equal(expected[i].ToArgb(), Device.LastDrawnTexture.Image.GetPixel(0, 0).ToArgb());
			}

			Tron.Sprite added = new Tron.Sprite();
			added.TextureSequence.Add(sprite.TextureSequence[0]);
			added.Render(0);
			Assert.Same(sprite.TextureSequence[0], Device.LastDrawnTexture);
		}

		[Fact]
		public void SkyBox_renders_its_cube_around_the_camera_and_puts_the_projection_back()
		{
			SkyBox sky = new SkyBox();
			sky.TextureList = ResMan.GetTextureSequence("SKYBOX");
			Matrix projection = Matrix.PerspectiveFovLH(1.0f, 1.5f, 1.0f, 100.0f);
			Engine.ProjectionMatrix = projection;
			Camera camera = new Camera();
			camera.Position = new Vector3(1, 2, 3);
			Engine.ActiveCamera = camera;

			sky.Render();

			// 36 vertices are 6 faces × 2 triangles × 3; the world matrix is just a translation to
			// the camera, and the projection set beforehand must be in place in Engine and on the
			// device afterwards.
			Assert.Equal(36, Device.GetStreamSource(0).Count);
			Assert.Same(sky.TextureList[0], Device.LastDrawnTexture);
			Assert.Equal(Matrix.Translation(1, 2, 3), sky.World);
			Assert.Equal(projection, Engine.ProjectionMatrix);
			Assert.Equal(projection, Device.Transform.Projection);
		}

		[Fact]
		public void Lights_are_kept_by_name_and_fill_consecutive_device_slots_with_their_type_and_flag()
		{
			Engine.RemoveLights();
			PointLight point = new PointLight();
			point.Diffuse = Color.Red;
			point.Position = new Vector3(1, 2, 3);
			DirectionalLight directional = new DirectionalLight();
			directional.Diffuse = Color.Lime;
			directional.Enable = false;
			SpotLight spot = new SpotLight();
			spot.Diffuse = Color.Blue;
			spot.OuterConeAngle = 0.5f;
			Engine.AddLight("TEST_POINT", point);
			Engine.AddLight("TEST_DIRECTIONAL", directional);
			Engine.AddLight("TEST_SPOT", spot);

			Engine.SetupLights();

			// Slots are keyed by diffuse colour so the check holds whatever order SetupLights
			// gives the three lights.
			Hashtable slots = new Hashtable();
			for (int i = 0; i < 3; i++)
				slots[Device.Lights[i].Diffuse.ToArgb()] = Device.Lights[i];
			Microsoft.DirectX.Direct3D.Light slot = (Microsoft.DirectX.Direct3D.Light)slots[Color.Red.ToArgb()];
			Assert.Equal(LightType.Point, slot.Type);
			Assert.True(slot.Enabled);
			Assert.Equal(new Vector3(1, 2, 3), slot.Position);
			slot = (Microsoft.DirectX.Direct3D.Light)slots[Color.Lime.ToArgb()];
			Assert.Equal(LightType.Directional, slot.Type);
			Assert.False(slot.Enabled);
			slot = (Microsoft.DirectX.Direct3D.Light)slots[Color.Blue.ToArgb()];
			Assert.Equal(LightType.Spot, slot.Type);
			Assert.Equal(0.5f, slot.OuterConeAngle);

			Assert.Same(spot, Engine.GetLight("TEST_SPOT"));
			Assert.Null(Engine.GetLight("NO_SUCH_LIGHT"));
			Engine.RemoveLight("TEST_SPOT");
			Assert.Null(Engine.GetLight("TEST_SPOT"));
			Assert.Same(point, Engine.GetLight("TEST_POINT"));
			Engine.RemoveLights();
			Assert.Null(Engine.GetLight("TEST_POINT"));
			Engine.SetupLights();
			for (int i = 0; i < 3; i++)
				Assert.False(Device.Lights[i].Enabled);
		}

		[Fact]
		public void Timer_gives_the_loop_length_as_frame_time_and_fps_without_the_wait_before_it()
		{
			Timer.Init();
			Timer.Start();
			Thread.Sleep(60);

			Timer.LoopStart();
			Thread.Sleep(20);
			Timer.LoopEnd();

			// The 60 ms before LoopStart must not count; the 19–35 ms range allows slack around
			// the 20 ms loop, and FPS must equal 1 / FrameTime.
			Assert.InRange(Timer.FrameTime, 0.019f, 0.035f);
			Assert.Equal(1.0f / Timer.FrameTime, Timer.FPS, 2);
		}

		[Fact]
		public void Rectangle_and_triangle_alpha_darken_each_channel_clamped_into_the_material()
		{
			Tron.Rectangle rectangle = new Tron.Rectangle();
			rectangle.Red = 200;
			rectangle.Green = 40;
			rectangle.Blue = 400;
			rectangle.Alpha = 50;
			rectangle.Render(0);
			// Each channel loses the alpha and is clamped to 0–255: 200 − 50 = 150, 40 − 50
			// becomes 0, 400 − 50 = 350 becomes 255.
			Assert.Equal(Color.FromArgb(150, 0, 255).ToArgb(), Device.Material.Diffuse.ToArgb());
			Assert.Equal(Color.FromArgb(150, 0, 255).ToArgb(), Device.Material.Emissive.ToArgb());

			Triangle triangle = new Triangle();
			triangle.Red = 100;
			triangle.Green = 255;
			triangle.Blue = 20;
			triangle.Alpha = 300;
			// Alpha 300 pushes 100, 255 and 20 below zero, so every channel clamps to 0; alpha 10
			// below gives 90, 245 and 10.
			triangle.Render();
			Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), Device.Material.Ambient.ToArgb());
			triangle.Alpha = 10;
			triangle.Render();
			Assert.Equal(Color.FromArgb(90, 245, 10).ToArgb(), Device.Material.Specular.ToArgb());
		}

		[Fact]
		public void Sprite2D_fades_in_holds_and_out_and_renders_its_corners()
		{
			Sprite2D blend = new Sprite2D(100, 50);
			blend.FadeDuration = 2;
			blend.FadeStayStill = 3;
			blend.FadeOut = true;
			// With a 2 s fade and 3 s hold starting at the first call, 10: 11 is halfway in
			// (127.5), 14 is inside the 12–15 hold (255), 16 is halfway out (127.5) and 18 is past
			// the end at 17 (0).
			float[] times = { 10, 11, 14, 16, 18 };
			float[] alphas = { 0, 127.5f, 255, 127.5f, 0 };
			for (int i = 0; i < times.Length; i++)
			{
				blend.Fade(times[i]);
				Assert.Equal(alphas[i], blend.Alpha);
			}

			Sprite2D fadeOut = new Sprite2D(100, 50);
			// Starting with fade-out, alpha falls from 255 at 10 to 127.5 one second later and 0
			// once the 2 s are over.
			fadeOut.m_StartWithFadeOut = true;
			fadeOut.FadeDuration = 2;
			times = new float[] { 10, 11, 13 };
			alphas = new float[] { 255, 127.5f, 0 };
			for (int i = 0; i < times.Length; i++)
			{
				fadeOut.Fade(times[i]);
				Assert.Equal(alphas[i], fadeOut.Alpha);
			}

			blend.Position = new Vector2(10, 20);
			blend.Alpha = 100;
			blend.Render(0);
			VertexBuffer vb = Device.GetStreamSource(0);
			// Position (10, 20) and size 100 × 50 give these corners in order; each vertex is 28
			// bytes and its fourth float must be 1.
			float[][] corners = { new float[] { 10, 20 }, new float[] { 10, 70 }, new float[] { 110, 70 }, new float[] { 110, 20 } };
			for (int i = 0; i < 4; i++)
			{
				float[] vertex = ReadFloats(vb, i, 28, 4);
				Assert.Equal(corners[i], new float[] { vertex[0], vertex[1] });
				Assert.Equal(1f, vertex[3]);
			}
		}

		[Fact]
		public void Engine_converts_max_fps_and_angles_and_keeps_random_values_in_range()
		{
			int maxFPS = Engine.MaxFPS;
			Engine.MaxFPS = 60;
			// Setting 60 reads back as 62; the old value is restored because Engine is shared.
			Assert.Equal(62, Engine.MaxFPS);
			Engine.MaxFPS = maxFPS;

			Assert.Equal(1.5708, Engine.DegToRad(90), 4);
			Assert.Equal(180, Engine.RadToDeg((float)System.Math.PI), 3);

			bool[] seen = new bool[7];
			for (int i = 0; i < 1000; i++)
			{
				// Over 1000 draws RandomInt(0, 7) must hit every value 0–6 and never 7, which
				// would fall outside the seven-slot array.
				seen[Engine.RandomInt(0, 7)] = true;
				Assert.InRange(Engine.RandomFloat(2, 4), 2f, 4f);
			}
			Assert.DoesNotContain(false, seen);
		}

		[Fact]
		public void EndScene_draws_the_letterbox_and_the_info_text_only_when_asked()
		{
			Engine.ActiveCamera = new Camera();
			Engine.BeginScene(Color.Red);
			Engine.EndScene(EndSceneFlags.None);
			// Without flags the top rows keep the red clear colour, so no letterbox is drawn.
			Assert.Equal(Color.Red.ToArgb(), Device.BackBuffer.GetPixel(400, 10).ToArgb());

			Engine.BeginScene(Color.Red);
			Engine.EndScene(EndSceneFlags.Cinematic | EndSceneFlags.ShowInfo);

			Bitmap frame = Device.BackBuffer;
			Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(400, 74).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), frame.GetPixel(400, 525).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), frame.GetPixel(400, 300).ToArgb());
			bool text = false;
			// The red clear has green 0, so any pixel with green above 200 in the top-left 200 ×
			// 45 area comes from the info text.
			for (int x = 0; x < 200; x++)
				for (int y = 0; y < 45; y++)
					text |= frame.GetPixel(x, y).G > 200;
			Assert.True(text);
		}
	}
}
