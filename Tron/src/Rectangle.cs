/*
 * Draws a single-coloured, textured quad: the constructor fills a four-vertex buffer and a
 * six-index buffer once, and Render builds a material from the colour and alpha properties, binds
 * buffers and texture, and draws two triangles with the inherited World matrix. Alpha does not
 * blend here; it is subtracted from each channel, so raising it darkens the quad. Render turns
 * culling off and lighting on, then sets counter-clockwise culling again.
 */
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
	public class Rectangle : Object
	{
		#region Private structures
		protected struct Vertex
		{								//size =
			public Vector3 Position;	//12
			public int Color;			//4
			public Vector2 TexCoords;	//8
			public static readonly VertexFormats FVF = VertexFormats.Position |
				VertexFormats.Diffuse | VertexFormats.Texture1; //total = 24
		}
		#endregion

		//Declarations
		protected VertexBuffer m_VB;
		protected Texture m_Texture;
		protected Vertex[] m_Vertices;
		protected Material m_Material;
		protected int m_Red = 255;
		protected int m_Green = 255;
		protected int m_Blue = 255;
		protected float m_Alpha = 255;
		protected IndexBuffer m_IB;
		/// <summary>
		/// Two triangles sharing the diagonal from corner 0 to corner 2: 0,1,2 and 0,2,3.
		/// </summary>
		protected static readonly short[] m_Indices = new short[]
		{
			0, 1, 2, 0, 2, 3
		};

		#region Public Properties
			//how much each channel disturbs the R
		public int Red
		{
			get{return m_Red;}
			set{m_Red = value;}
		}

		//how much each channel disturbs the g
		public int Green
		{
			get{return m_Green;}
			set{m_Green = value;}
		}

		//how much each channel disturbs the b
		public int Blue
		{
			get{return m_Blue;}
			set{m_Blue = value;}
		}

		public float Alpha
		{
			get{return m_Alpha;}
			set
			{
				// Clamped to 0..255; for example 300 becomes 255 and -5 becomes 0.
				m_Alpha = value;
				if(m_Alpha >= 255.0f)
					m_Alpha = 255.0f;
				if(m_Alpha <= 0.0f)
					m_Alpha = 0.0f;
			}
		}

		public Texture Texture
		{
			get{return m_Texture;}
			set{m_Texture = value;}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Builds the unit quad centred on the origin in the XY plane, corners in the order of
		/// m_Indices: 0 top left, 1 bottom left, 2 bottom right, 3 top right. The size starts at 1.
		/// </summary>
		public Rectangle()
		{
			m_Size = new Vector3(1.0f, 1.0f, 1.0f);

			m_Vertices = new Vertex[4];
			m_Vertices[0].Position = new Vector3(-0.5f, 0.5f, 0.0f);
			m_Vertices[0].TexCoords = new Vector2(0.0f, 0.0f);
			m_Vertices[1].Position = new Vector3(-0.5f, -0.5f, 0.0f);
			m_Vertices[1].TexCoords = new Vector2(0.0f, 1.0f);
			m_Vertices[2].Position = new Vector3(0.5f, -0.5f, 0.0f);
			m_Vertices[2].TexCoords = new Vector2(1.0f, 1.0f);
			m_Vertices[3].Position = new Vector3(0.5f, 0.5f, 0.0f);
			m_Vertices[3].TexCoords = new Vector2(1.0f, 0.0f);
			for(int i = 0; i < 4; i++)
				m_Vertices[i].Color = Color.White.ToArgb();

			// Managed pool, so Direct3D keeps its own copy and restores the buffer after the
			// device is lost.
			m_VB = new VertexBuffer(typeof(Vertex), 4, Engine.DeviceD3D, Usage.None, Vertex.FVF, Pool.Managed);
			m_VB.SetData(m_Vertices, 0, LockFlags.None);
			m_IB = new IndexBuffer(typeof(short), m_Indices.Length, Engine.DeviceD3D, Usage.None, Pool.Managed);
			m_IB.SetData(m_Indices, 0, LockFlags.None);
		}
		#endregion

		public virtual void Render (float time)
		{
			//normal
			int alpha = (int)this.Alpha;
			// Each channel minus alpha, clamped to 0..255: Red 255 with Alpha 100 gives 155, and
			// Alpha 255 gives black.
			int red = this.Red-alpha;
			int green = this.Green-alpha;
			int blue = this.Blue-alpha;
			if(red >= 255)
				red = 255;
			if(red <= 0)
				red = 0;
			if(green >= 255)
				green = 255;
			if(green <= 0)
				green = 0;
			if(blue >= 255)
				blue = 255;
			if(blue <= 0)
				blue = 0;

			Color tmpColor = Color.FromArgb(red,green,blue);

			// All four material colours are the same; the emissive part keeps the quad showing
			// this colour even where no light reaches it.
			m_Material.Diffuse = tmpColor;
			m_Material.Ambient = tmpColor;
			m_Material.Specular = tmpColor;
			m_Material.Emissive = tmpColor;

			Engine.DeviceD3D.Material = m_Material;
			Engine.DeviceD3D.RenderState.CullMode = Cull.None;
			Engine.DeviceD3D.RenderState.Lighting = true;
			Engine.DeviceD3D.RenderState.DiffuseMaterialSource = ColorSource.Material;

			// Uses the inherited World matrix; FollowPath builds it with Scaling(Size), which is
			// how the unit quad gets its size.
			Engine.DeviceD3D.Transform.World = World;

			Engine.DeviceD3D.VertexFormat = Vertex.FVF;
			Engine.DeviceD3D.SetStreamSource(0,m_VB,0);
			Engine.DeviceD3D.SetTexture( 0, m_Texture );

			Engine.DeviceD3D.Indices = m_IB;
			// Four vertices from index 0 of the vertex buffer, two triangles starting at index 0
			// of m_Indices.
			Engine.DeviceD3D.DrawIndexedPrimitives (PrimitiveType.TriangleList,0,0,4,0,2);
			// Unbinds the texture so the next draw call does not pick it up.
			Engine.DeviceD3D.SetTexture(0,null);

			// Culling is set to counter-clockwise, not back to whatever it was before Render.
			Engine.DeviceD3D.RenderState.CullMode = Cull.CounterClockwise;
		}
	}
}
