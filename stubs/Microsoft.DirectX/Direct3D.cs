// Stand-in for Managed DirectX 1.1's Direct3D and Direct3DX: a plain device that keeps the state
// the project sets and a back buffer bitmap. Clear, sprites and text are drawn into that bitmap with
// GDI+, Present shows it in the render-target control, and the back buffer can be saved as an image.
// DrawPrimitives, DrawIndexedPrimitives and Mesh.DrawSubset rasterise nothing: the renderer is not
// rebuilt; the draw calls only check that the geometry they read has been handed to the device.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Microsoft.DirectX.Direct3D
{
	#region Enumerations
	public enum DeviceType { Hardware = 1 }
	public enum CreateFlags { HardwareVertexProcessing = 0x40 }
	public enum SwapEffect { Copy = 3 }
	public enum Format { Unknown = 0, X8R8G8B8 = 22 }
	public enum DepthFormat { D16 = 80 }
	public enum Pool { Managed = 1 }
	public enum Usage { None = 0 }
	public enum LockFlags { None = 0 }
	[Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
	public enum Cull { None = 1, CounterClockwise = 3 }
	public enum ColorSource { Material = 0 }
	public enum PrimitiveType { TriangleList = 4 }
	public enum Blend { One = 2, SourceColor = 3, InverseSourceColor = 4, BlendFactor = 14 }
	public enum SamplerStageStates { MagFilter = 5, MinFilter = 6, MipFilter = 7, MaxAnisotropy = 10 }
	public enum TextureFilter { None = 0, Point = 1, Linear = 2, Anisotropic = 3 }
	public enum TextureStageStates { ColorOperation = 1, ColorArgument1 = 2, ColorArgument2 = 3, TextureCoordinateIndex = 11, TextureTransform = 24 }
	public enum TextureTransform { Disable = 0, Count2 = 2 }
	public enum TextureOperation { Modulate = 4, Modulate2X = 5, Modulate4X = 6 }
	public enum TextureArgument { Current = 1, TextureColor = 2 }
	public enum TransformType { Texture0 = 16, Texture1 = 17 }
	public enum SpriteFlags { None = 0 }
	[Flags] public enum DrawTextFormat { WordBreak = 0x10, ExpandTabs = 0x40, NoClip = 0x100 }
	public enum BackBufferType { Mono = 0 }
	public enum ImageFileFormat { Jpg = 1 }
	public enum MeshFlags { Managed = 0x220 }
	public enum Filter { None = 1 }
	public enum LightType { Point = 1, Spot = 2, Directional = 3 }
	[Flags] public enum VertexFormats { Position = 0x2, Transformed = 0x4, Diffuse = 0x40, Texture1 = 0x100 }
	#endregion

	/// <summary>
	/// Thrown by a draw call whose vertex or index data the device does not hold.
	/// </summary>
	public class InvalidCallException : System.Exception
	{
		public InvalidCallException(string message) : base(message)
		{
		}
	}

	public class PresentParameters
	{
		public bool Windowed;
		public Control DeviceWindow;
		public SwapEffect SwapEffect;
		public int BackBufferCount;
		public int BackBufferWidth;
		public int BackBufferHeight;
		public Format BackBufferFormat;
		public bool EnableAutoDepthStencil;
		public DepthFormat AutoDepthStencilFormat;
	}

	public struct DisplayMode
	{
		public Format Format;
	}

	public class AdapterInformation
	{
		public int Adapter;
		public DisplayMode CurrentDisplayMode;
	}

	public class AdapterListCollection
	{
		public AdapterInformation this[int index]
		{
			get
			{
				AdapterInformation info = new AdapterInformation();
				info.Adapter = index;
				info.CurrentDisplayMode.Format = Format.X8R8G8B8;
				return info;
			}
		}
	}

	public sealed class Manager
	{
		public static AdapterListCollection Adapters
		{
			get { return new AdapterListCollection(); }
		}
	}

	public struct Material
	{
		public Color Diffuse;
		public Color Ambient;
		public Color Specular;
		public Color Emissive;
		public float SpecularSharpness;
	}

	public struct ExtendedMaterial
	{
		public Material Material3D;
		public string TextureFilename;
	}

	public class Light
	{
		public LightType Type;
		public Color Diffuse;
		public Color Specular;
		public Color Ambient;
		public Vector3 Position;
		public Vector3 Direction;
		public float Range;
		public float Falloff;
		public float Attenuation0;
		public float Attenuation1;
		public float Attenuation2;
		public float InnerConeAngle;
		public float OuterConeAngle;
		public bool Enabled;

		/// <summary>
		/// Copies every value of the given light but its Enabled flag, which belongs to the slot.
		/// </summary>
		public void FromLight(Light light)
		{
			bool enabled = Enabled;
			foreach (System.Reflection.FieldInfo field in typeof(Light).GetFields())
				field.SetValue(this, field.GetValue(light));
			Enabled = enabled;
		}
	}

	public class LightsCollection
	{
		Hashtable m_Lights = new Hashtable();

		public Light this[int index]
		{
			get
			{
				if (!m_Lights.ContainsKey(index))
					m_Lights[index] = new Light();
				return (Light)m_Lights[index];
			}
		}
	}

	public class RenderStates
	{
		public Cull CullMode;
		public bool Lighting;
		public ColorSource DiffuseMaterialSource;
		public bool ZBufferEnable = true;
		public bool ZBufferWriteEnable = true;
		public bool AlphaBlendEnable;
		public Blend SourceBlend;
		public Blend DestinationBlend;
		public Color BlendFactor;
	}

	public class Transforms
	{
		public Matrix World = Matrix.Identity;
		public Matrix View = Matrix.Identity;
		public Matrix Projection = Matrix.Identity;
	}

	public struct Caps
	{
		public int MaxAnisotropy;
	}

	public class Device
	{
		Control m_Window;
		Bitmap m_BackBuffer;
		RenderStates m_RenderState = new RenderStates();
		Transforms m_Transform = new Transforms();
		LightsCollection m_Lights = new LightsCollection();
		Hashtable m_Textures = new Hashtable();
		Hashtable m_StreamSources = new Hashtable();
		bool m_InScene;
		internal Texture LastDrawnTexture;

		public Material Material;
		public VertexFormats VertexFormat;
		public IndexBuffer Indices;

		public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
		{
			m_Window = presentationParameters.DeviceWindow != null ? presentationParameters.DeviceWindow : renderWindow;
			m_BackBuffer = new Bitmap(presentationParameters.BackBufferWidth, presentationParameters.BackBufferHeight);
		}

		public RenderStates RenderState { get { return m_RenderState; } }
		public Transforms Transform { get { return m_Transform; } }
		public LightsCollection Lights { get { return m_Lights; } }
		/// <summary>
		/// A fixed 16 in this stub, whatever the hardware; Direct3D reports the driver's own limit.
		/// </summary>
		public Caps DeviceCaps { get { Caps caps; caps.MaxAnisotropy = 16; return caps; } }
		internal Bitmap BackBuffer { get { return m_BackBuffer; } }

		public void SetTexture(int stage, Texture texture) { m_Textures[stage] = texture; }
		public Texture GetTexture(int stage) { return (Texture)m_Textures[stage]; }
		public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes) { m_StreamSources[streamNumber] = streamData; }
		internal VertexBuffer GetStreamSource(int streamNumber) { return (VertexBuffer)m_StreamSources[streamNumber]; }
		// Texture filtering, blending stages and texture transforms change no pixel this device draws.
		public void SetSamplerState(int stage, SamplerStageStates state, int value) { }
		public void SetTextureStageState(int stage, TextureStageStates state, int value) { }
		public void SetTransform(TransformType state, Matrix matrix) { }

		public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
		{
			// Only the target is cleared here: the ZBuffer flag, the depth value and the stencil
			// are ignored, because this device keeps no depth buffer. Direct3D clears every buffer
			// the flags name.
			if ((flags & ClearFlags.Target) != 0)
				using (Graphics g = Graphics.FromImage(m_BackBuffer))
					g.Clear(color);
		}

		public void BeginScene()
		{
			if (m_InScene)
				throw new InvalidCallException("BeginScene called twice");
			m_InScene = true;
		}

		public void EndScene()
		{
			if (!m_InScene)
				throw new InvalidCallException("EndScene without BeginScene");
			m_InScene = false;
		}

		public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
		{
			CheckVertices(startVertex + primitiveCount * 3);
		}

		public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primCount)
		{
			CheckVertices(baseVertex + numVertices);
			if (Indices == null || Indices.Count < startIndex + primCount * 3)
				throw new InvalidCallException("The index buffer does not hold the indices to draw");
		}

		void CheckVertices(int count)
		{
			LastDrawnTexture = GetTexture(0);
			VertexBuffer vb = GetStreamSource(0);
			if (vb == null || vb.Count < count)
				throw new InvalidCallException("The stream source does not hold the vertices to draw");
		}

		/// <summary>
		/// Shows the back buffer in the render-target control.
		/// </summary>
		public void Present()
		{
			if (m_Window == null || m_Window.IsDisposed)
				return;
			using (Graphics g = m_Window.CreateGraphics())
				g.DrawImageUnscaled(m_BackBuffer, 0, 0);
		}

		public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type)
		{
			// Returns a snapshot, so drawing after this call does not reach the returned surface,
			// unlike Direct3D, whose surface is the back buffer itself.
			return new Surface(new Bitmap(m_BackBuffer));
		}
	}

	public class Surface : IDisposable
	{
		internal Bitmap m_Image;

		internal Surface(Bitmap image)
		{
			m_Image = image;
		}

		public void Dispose()
		{
			m_Image.Dispose();
		}
	}

	public sealed class SurfaceLoader
	{
		public static void Save(string destFile, ImageFileFormat destFormat, Surface srcSurface)
		{
			// The format argument is ignored and the file is always written as JPEG, whereas
			// Direct3DX writes the format it is asked for.
			srcSurface.m_Image.Save(destFile, ImageFormat.Jpeg);
		}
	}

	public class Texture
	{
		internal Bitmap Image;

		public Texture(Device device, Bitmap image, Usage usage, Pool pool)
		{
			Image = new Bitmap(image);
		}

		/// <summary>
		/// A blank texture: black, with no alpha, as X8R8G8B8 holds none.
		/// </summary>
		public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
		{
			Image = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(Image))
				g.Clear(Color.Black);
		}
	}

	public sealed class TextureLoader
	{
		public static Texture FromFile(Device device, string srcFile)
		{
			return FromFile(device, srcFile, 0, 0, 0, Usage.None, Format.Unknown, Pool.Managed, Filter.None, Filter.None, 0);
		}

		/// <summary>
		/// Loads the image file; pixels of the colour key (0 for none) become transparent.
		/// </summary>
		public static Texture FromFile(Device device, string srcFile, int width, int height, int mipLevels, Usage usage, Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
		{
			if (!File.Exists(srcFile))
				throw new FileNotFoundException("Texture file not found", srcFile);
			using (Bitmap image = new Bitmap(srcFile))
			{
				// Width, height, mip levels, format and filters are ignored here, so the texture
				// keeps the file's size and has no mip chain, unlike Direct3DX, which applies
				// them.
				Texture texture = new Texture(device, image, usage, pool);
				if (colorKey != 0)
					texture.Image.MakeTransparent(Color.FromArgb(colorKey));
				return texture;
			}
		}
	}

	public class VertexBuffer : IDisposable
	{
		Array m_Data;

		public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
		{
			m_Data = Array.CreateInstance(typeVertexType, numVerts);
		}

		internal int Count { get { return m_Data.Length; } }

		public void SetData(object data, int lockAtOffset, LockFlags flags)
		{
			// The offset is used as an element index here, whereas in Managed DirectX it counts
			// bytes, so the two agree only at 0.
			Array.Copy((Array)data, 0, m_Data, lockAtOffset, ((Array)data).Length);
		}

		/// <summary>
		/// A stream over a copy of the buffer's bytes.
		/// </summary>
		public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
		{
			// The offset, size and flags are ignored, and the stream holds a copy of the whole
			// buffer. Bytes written to it never reach the buffer, unlike Direct3D, whose locked
			// stream writes into the buffer's memory; Unlock has nothing to copy back.
			int size = Marshal.SizeOf(m_Data.GetType().GetElementType()) * m_Data.Length;
			byte[] bytes = new byte[size];
			GCHandle handle = GCHandle.Alloc(m_Data, GCHandleType.Pinned);
			try
			{
				Marshal.Copy(handle.AddrOfPinnedObject(), bytes, 0, size);
			}
			finally
			{
				handle.Free();
			}
			return new GraphicsStream(bytes);
		}

		public void Unlock()
		{
		}

		public void Dispose()
		{
		}
	}

	public class IndexBuffer
	{
		Array m_Data;

		public IndexBuffer(Type typeIndexType, int numberIndices, Device device, Usage usage, Pool pool)
		{
			m_Data = Array.CreateInstance(typeIndexType, numberIndices);
		}

		internal int Count { get { return m_Data.Length; } }
		internal Array Data { get { return m_Data; } }

		public void SetData(object data, int lockAtOffset, LockFlags flags)
		{
			// As in VertexBuffer.SetData, the offset counts elements here, not bytes as in Managed
			// DirectX.
			Array.Copy((Array)data, 0, m_Data, lockAtOffset, ((Array)data).Length);
		}
	}

	public sealed class CustomVertex
	{
		public struct TransformedColoredTextured
		{
			public float X;
			public float Y;
			public float Z;
			public float Rhw;
			public int Color;
			public float Tu;
			public float Tv;

			public static readonly VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
		}
	}

	/// <summary>
	/// Draws textures into the device's back buffer.
	/// </summary>
	public class Sprite : IDisposable
	{
		Device m_Device;

		public Sprite(Device device)
		{
			m_Device = device;
		}

		/// <summary>
		/// Begin and End do nothing here: each Draw paints the back buffer at once, whereas
		/// Direct3DX queues sprites and draws them at End.
		/// </summary>
		public void Begin(SpriteFlags flags)
		{
		}

		/// <summary>
		/// Fills the source rectangle's size at position - center with the texture, tiled as texture
		/// wrapping does, each channel scaled by the colour.
		/// </summary>
		public void Draw(Texture srcTexture, System.Drawing.Rectangle srcRectangle, Vector3 center, Vector3 position, Color color)
		{
			System.Drawing.Rectangle dest = new System.Drawing.Rectangle((int)(position.X - center.X), (int)(position.Y - center.Y), srcRectangle.Width, srcRectangle.Height);
			using (Bitmap tinted = new Bitmap(srcTexture.Image.Width, srcTexture.Image.Height))
			using (ImageAttributes attributes = new ImageAttributes())
			{
				float[][] scale = {
					new float[] { color.R / 255f, 0, 0, 0, 0 },
					new float[] { 0, color.G / 255f, 0, 0, 0 },
					new float[] { 0, 0, color.B / 255f, 0, 0 },
					new float[] { 0, 0, 0, color.A / 255f, 0 },
					new float[] { 0, 0, 0, 0, 1 } };
				attributes.SetColorMatrix(new ColorMatrix(scale));
				using (Graphics g = Graphics.FromImage(tinted))
					g.DrawImage(srcTexture.Image, new System.Drawing.Rectangle(0, 0, tinted.Width, tinted.Height), 0, 0, tinted.Width, tinted.Height, GraphicsUnit.Pixel, attributes);
				using (TextureBrush brush = new TextureBrush(tinted, WrapMode.Tile))
				using (Graphics g = Graphics.FromImage(m_Device.BackBuffer))
				{
					brush.TranslateTransform(dest.X - srcRectangle.X, dest.Y - srcRectangle.Y);
					g.FillRectangle(brush, dest);
				}
			}
		}

		public void End()
		{
		}

		/// <summary>
		/// Holds no device resource of its own: it draws straight into the back buffer.
		/// </summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Draws text into the device's back buffer with a GDI+ font.
	/// </summary>
	public class Font : IDisposable
	{
		Device m_Device;
		System.Drawing.Font m_Font;

		public Font(Device device, System.Drawing.Font font)
		{
			m_Device = device;
			m_Font = font;
		}

		/// <summary>
		/// The sprite argument is ignored and the text is drawn at once, not batched into the
		/// sprite as Direct3DX does when one is given.
		/// </summary>
		public int DrawText(Sprite sprite, string text, System.Drawing.Rectangle rect, DrawTextFormat format, Color color)
		{
			using (StringFormat stringFormat = new StringFormat())
			using (SolidBrush brush = new SolidBrush(color))
			using (Graphics g = Graphics.FromImage(m_Device.BackBuffer))
			{
				if ((format & DrawTextFormat.NoClip) != 0)
					stringFormat.FormatFlags |= StringFormatFlags.NoClip;
				if ((format & DrawTextFormat.WordBreak) == 0)
					stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
				g.DrawString(text, m_Font, brush, rect, stringFormat);
				return (int)g.MeasureString(text, m_Font, rect.Width, stringFormat).Height;
			}
		}

		/// <summary>
		/// The GDI+ font stays its caller's, as Direct3DX keeps only its description.
		/// </summary>
		public void Dispose()
		{
		}
	}

	/// <summary>
	/// A mesh read from a text .X file: its vertex positions and its materials.
	/// </summary>
	public class Mesh
	{
		Device m_Device;
		VertexBuffer m_VertexBuffer;

		public VertexBuffer VertexBuffer { get { return m_VertexBuffer; } }
		public int NumberVertices { get { return m_VertexBuffer.Count; } }
		/// <summary>
		/// Fixed to positions only, matching what FromFile reads; Direct3DX reports the format the
		/// file's vertices carry.
		/// </summary>
		public VertexFormats VertexFormat { get { return VertexFormats.Position; } }

		public static Mesh FromFile(string filename, MeshFlags options, Device device, out ExtendedMaterial[] materials)
		{
			XReader reader = new XReader(File.ReadAllText(filename));
			Mesh mesh = new Mesh();
			mesh.m_Device = device;

			// Face indices, normals and texture coordinates are not read, so the mesh holds only
			// its vertex positions. The flags, and the face list that ties materials to faces, are
			// ignored too.
			reader.Find("Mesh");
			Vector3[] positions = new Vector3[reader.ReadInt()];
			for (int i = 0; i < positions.Length; i++)
				positions[i] = reader.ReadVector();
			mesh.m_VertexBuffer = new VertexBuffer(typeof(Vector3), positions.Length, device, Usage.None, VertexFormats.Position, Pool.Managed);
			mesh.m_VertexBuffer.SetData(positions, 0, LockFlags.None);

			materials = new ExtendedMaterial[0];
			if (reader.Find("MeshMaterialList"))
			{
				materials = new ExtendedMaterial[reader.ReadInt()];
				for (int i = 0; i < materials.Length; i++)
				{
					reader.Find("Material");
					Color face = reader.ReadColor(4);
					materials[i].Material3D.Diffuse = face;
					materials[i].Material3D.Ambient = face;
					materials[i].Material3D.SpecularSharpness = reader.ReadFloat();
					materials[i].Material3D.Specular = reader.ReadColor(3);
					materials[i].Material3D.Emissive = reader.ReadColor(3);
					if (reader.Skip("TextureFilename"))
						materials[i].TextureFilename = reader.Next().Trim('"');
				}
			}
			return mesh;
		}

		public void DrawSubset(int attributeID)
		{
			m_Device.LastDrawnTexture = m_Device.GetTexture(0);
		}

		/// <summary>
		/// Reads the tokens of a text .X file: separators , and ; braces and comments are skipped,
		/// strings keep their quotes.
		/// </summary>
		class XReader
		{
			string m_Text;
			int m_Pos;

			public XReader(string text)
			{
				m_Text = text;
			}

			public string Next()
			{
				while (m_Pos < m_Text.Length && (char.IsWhiteSpace(m_Text[m_Pos]) || ",;{}".IndexOf(m_Text[m_Pos]) >= 0))
					m_Pos++;
				if (m_Pos < m_Text.Length && (m_Text[m_Pos] == '#' || string.CompareOrdinal(m_Text, m_Pos, "//", 0, 2) == 0))
				{
					int end = m_Text.IndexOf('\n', m_Pos);
					m_Pos = end < 0 ? m_Text.Length : end;
					return Next();
				}
				if (m_Pos >= m_Text.Length)
					return null;
				int start = m_Pos;
				if (m_Text[m_Pos] == '"')
					m_Pos = m_Text.IndexOf('"', m_Pos + 1) + 1;
				else
					while (m_Pos < m_Text.Length && !char.IsWhiteSpace(m_Text[m_Pos]) && ",;{}".IndexOf(m_Text[m_Pos]) < 0)
						m_Pos++;
				return m_Text.Substring(start, m_Pos - start);
			}

			/// <summary>
			/// Moves past the next token of this name and the block's name, to its opening brace.
			/// </summary>
			public bool Find(string name)
			{
				for (string token = Next(); token != null; token = Next())
					if (token == name)
					{
						m_Pos = m_Text.IndexOf('{', m_Pos) + 1;
						return true;
					}
				return false;
			}

			/// <summary>
			/// Moves past the next token if it has this name.
			/// </summary>
			public bool Skip(string name)
			{
				int pos = m_Pos;
				if (Next() == name)
					return true;
				m_Pos = pos;
				return false;
			}

			public float ReadFloat() { return float.Parse(Next(), CultureInfo.InvariantCulture); }
			public int ReadInt() { return int.Parse(Next(), CultureInfo.InvariantCulture); }
			public Vector3 ReadVector() { return new Vector3(ReadFloat(), ReadFloat(), ReadFloat()); }

			public Color ReadColor(int channels)
			{
				int r = (int)(ReadFloat() * 255), g = (int)(ReadFloat() * 255), b = (int)(ReadFloat() * 255);
				int a = channels == 4 ? (int)(ReadFloat() * 255) : 255;
				return Color.FromArgb(a, r, g, b);
			}
		}
	}

	public sealed class Geometry
	{
		/// <summary>
		/// The centre is the mean of the positions, the radius the distance to the farthest one.
		/// </summary>
		public static float ComputeBoundingSphere(GraphicsStream pointsFvf, int numVertices, VertexFormats vertexFormat, out Vector3 center)
		{
			int stride = (vertexFormat & VertexFormats.Transformed) != 0 ? 16 : 12;
			if ((vertexFormat & VertexFormats.Diffuse) != 0) stride += 4;
			if ((vertexFormat & VertexFormats.Texture1) != 0) stride += 8;

			Vector3[] points = new Vector3[numVertices];
			BinaryReader reader = new BinaryReader(pointsFvf);
			center = new Vector3();
			for (int i = 0; i < numVertices; i++)
			{
				pointsFvf.Position = i * stride;
				points[i] = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
				center += points[i] * (1.0f / numVertices);
			}
			float radius = 0;
			foreach (Vector3 point in points)
				radius = System.Math.Max(radius, (float)System.Math.Sqrt(Vector3.Dot(point - center, point - center)));
			return radius;
		}
	}
}
