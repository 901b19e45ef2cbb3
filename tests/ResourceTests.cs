/*
 * Loads textures, texture sequences, X-file models and music through ResMan under names and reads
 * them back, covering colour keys, duplicate and unknown names, missing files and music timing.
 * Picture writes a one-colour 2 × 2 image with a magenta pixel at (1, 1) to act as the colour key.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Tron;
using Xunit;

namespace Tests
{
	[Collection("Demo")]
	public class ResourceTests
	{
		static string Picture(string dir, string name, Color color)
		{
			string file = Path.Combine(dir, name);
			using (Bitmap picture = new Bitmap(2, 2))
			{
				using (Graphics g = Graphics.FromImage(picture))
					g.Clear(color);
				picture.SetPixel(1, 1, Color.Magenta);
				picture.Save(file);
			}
			return file;
		}

		[Fact]
		public void Textures_load_by_name_with_colour_key_and_sequences_need_their_folder()
		{
			string dir = Helpers.NewDirectory();
			string file = Picture(dir, "A.PNG", Color.Teal);

			ResMan.LoadTexture("TEST_TEXTURE", file);
			ResMan.LoadTextureAlpha("TEST_ALPHA", file, Color.Magenta);

			Assert.Equal(Color.Teal.ToArgb(), ResMan.GetTexture("TEST_TEXTURE").Image.GetPixel(0, 0).ToArgb());
			// A plain load keeps the magenta pixel opaque, while the alpha load keyed on Magenta
			// makes it fully transparent and leaves the other pixels as they were.
			Assert.Equal(255, ResMan.GetTexture("TEST_TEXTURE").Image.GetPixel(1, 1).A);
			Assert.Equal(Color.Teal.ToArgb(), ResMan.GetTexture("TEST_ALPHA").Image.GetPixel(0, 0).ToArgb());
			Assert.Equal(0, ResMan.GetTexture("TEST_ALPHA").Image.GetPixel(1, 1).A);
			Assert.Null(ResMan.GetTexture("NO_SUCH_TEXTURE"));
			// A name can be loaded once; a second load under it throws, and an unknown name reads
			// back as null.
			Assert.Throws<ArgumentException>(() => ResMan.LoadTexture("TEST_TEXTURE", file));
			System.Exception error = Assert.ThrowsAny<System.Exception>(() => ResMan.LoadTextureSequence("TEST_NO_FOLDER", Path.Combine(dir, "missing")));
			Assert.Equal("Path for TextureSequence does not exist!", error.Message);
		}

		[Fact]
		public void Model_loads_its_materials_textures_and_bounding_sphere_from_an_X_file()
		{
			string dir = Helpers.NewDirectory();
			string texture = Picture(dir, "SKIN.PNG", Color.Teal);
			string file = Path.Combine(dir, "BOX.X");
			// A four-vertex, two-face mesh whose first material is red diffuse, green specular and
			// blue emissive without a texture, and whose second is white with the SKIN.PNG
			// texture.
			File.WriteAllText(file, "xof 0303txt 0032\n// two materials\nMesh Box {\n 4;\n 1.0;0.0;0.0;,\n -1.0;0.0;0.0;,\n 0.0;3.0;0.0;,\n 0.0;-3.0;0.0;;\n 2;\n 3;0,1,2;,\n 3;0,1,3;;\n" +
				" MeshMaterialList {\n  2;\n  2;\n  0,1;;\n  Material {\n   1.0;0.0;0.0;1.0;;\n   8.0;\n   0.0;1.0;0.0;;\n   0.0;0.0;1.0;;\n  }\n" +
				"  Material Skin {\n   1.0;1.0;1.0;1.0;;\n   0.0;\n   0.0;0.0;0.0;;\n   0.0;0.0;0.0;;\n   TextureFilename {\n    \"" + texture + "\";\n   }\n  }\n }\n}\n");

			Model model = ResMan.LoadModelFromX("TEST_BOX", file);

			Assert.Same(model, ResMan.GetModel("TEST_BOX"));
			Assert.Equal(2, model.Materials.Length);
			Assert.Equal(Color.Red.ToArgb(), model.Materials[0].Diffuse.ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), model.Materials[0].Specular.ToArgb());
			Assert.Equal(Color.Blue.ToArgb(), model.Materials[0].Emissive.ToArgb());
			Assert.Null(model.Textures[0]);
			Assert.Equal(Color.Teal.ToArgb(), model.Textures[1].Image.GetPixel(0, 0).ToArgb());
			// Vertices at (±1, 0, 0) and (0, ±3, 0) put the farthest point 3 units from the
			// origin.
			Assert.Equal(3, model.BoundingSphere, 4);
			System.Array.Reverse(model.Textures);
			Engine.DeviceD3D.SetTexture(0, ResMan.GetTexture("ASTEROID02"));
			// After the reverse, subset 0 has the texture and subset 1 none; rendering with the
			// flag true must leave ASTEROID02 as the last drawn texture.
			model.Render(0, true);
			Assert.Same(ResMan.GetTexture("ASTEROID02"), Engine.DeviceD3D.LastDrawnTexture);
			Assert.Throws<FileNotFoundException>(() => ResMan.LoadModelFromX("TEST_NO_MODEL", Path.Combine(dir, "NONE.X")));
		}

		[Fact]
		public void Music_plays_from_a_position_pauses_continues_and_stops()
		{
			string dir = Helpers.NewDirectory();
			string file = Path.Combine(dir, "SONG.MP3");
			// An empty file still loads; only a missing path throws.
			File.WriteAllBytes(file, new byte[0]);
			ResMan.LoadMusic("TEST_MUSIC", file);
			Assert.Throws<FileNotFoundException>(() => ResMan.LoadMusic("TEST_NO_MUSIC", Path.Combine(dir, "NONE.MP3")));
			Music music = ResMan.GetMusic("TEST_MUSIC");

			music.Play(10);
			Thread.Sleep(100);
			// Play(10) starts 10 s in, so 100 ms later the position must lie between 10.08 and
			// 10.5.
			Assert.InRange(music.Pos, 10.08f, 10.5f);
			music.Pause();
			float paused = music.Pos;
			Thread.Sleep(50);
			Assert.Equal(paused, music.Pos);
			music.Continue();
			Thread.Sleep(50);
			Assert.InRange(music.Pos, paused + 0.04f, paused + 0.5f);
			// Pause froze the position and Continue resumed from it; a second Continue while
			// playing restarts near 0.
			music.Continue();
			Assert.InRange(music.Pos, 0f, 0.1f);
			music.Stop();
			Thread.Sleep(50);
			Assert.Equal(0, music.Pos);
		}
	}
}
