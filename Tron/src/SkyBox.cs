/*
 * Draws a textured cube that follows the camera so it seems endlessly far away. The constructor
 * writes six faces of six vertices each into one managed vertex buffer. Render moves the cube to
 * the active camera's position, turns off lighting, culling and depth testing and writing so
 * geometry drawn after it covers it, swaps in its own projection, draws each face with its own
 * TextureList entry, then resets those states and the saved projection. TextureList must hold at
 * least six textures before Render runs.
 */
using System.Collections;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
	public class SkyBox
	{
		#region Private Structures
		private struct SkyBoxVertex
		{								//size =
			public Vector3 m_Position;	//12
			public int m_Color;			//4
			public Vector2 m_TexCoords;	//8
			public static readonly VertexFormats FVF = VertexFormats.Position |
				VertexFormats.Diffuse | VertexFormats.Texture1; //total = 24
		}
		#endregion

		#region Declarations
		ArrayList	m_TextureList;
		Matrix		m_World;
		VertexBuffer m_VB;
		#endregion

		#region Public Properties
		public ArrayList TextureList
		{
			get{return m_TextureList;}
			set{m_TextureList = value;}
		}

		public Matrix World
		{
			get{return m_World;}
			set{m_World = value;}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Builds the cube around the origin: six faces of two triangles each, seen from inside, in
		/// the order Render draws them with TextureList entries 4, 5, 2, 3, 1, 0: front (+Z), back
		/// (-Z), up (+Y), down (-Y), left (-X) and right (+X).
		/// </summary>
		public SkyBox()
		{
			// 36 = 6 faces × 2 triangles × 3 vertices; AddFace fills the blocks starting at 0, 6,
			// 12, 18, 24 and 30.
			SkyBoxVertex[] vertices = new SkyBoxVertex[36];
			// Each face lies 10 units from the centre with half extents of 10, so the cube spans
			// -10..10 on every axis.
			AddFace(vertices, 0, new Vector3(0, 0, 10), new Vector3(10, 0, 0), new Vector3(0, 10, 0));
			AddFace(vertices, 6, new Vector3(0, 0, -10), new Vector3(-10, 0, 0), new Vector3(0, 10, 0));
			AddFace(vertices, 12, new Vector3(0, 10, 0), new Vector3(10, 0, 0), new Vector3(0, 0, -10));
			AddFace(vertices, 18, new Vector3(0, -10, 0), new Vector3(10, 0, 0), new Vector3(0, 0, 10));
			AddFace(vertices, 24, new Vector3(-10, 0, 0), new Vector3(0, 0, -10), new Vector3(0, 10, 0));
			AddFace(vertices, 30, new Vector3(10, 0, 0), new Vector3(0, 0, 10), new Vector3(0, 10, 0));

			m_VB = new VertexBuffer(typeof(SkyBoxVertex), 36, Engine.DeviceD3D, Usage.None, SkyBoxVertex.FVF, Pool.Managed);
			m_VB.SetData(vertices, 0, LockFlags.None);
		}

		//One face from its centre and the half extents to its right and up, texture 0..1 across it
		private static void AddFace(SkyBoxVertex[] vertices, int start, Vector3 centre, Vector3 right, Vector3 up)
		{
			// Corners run top left, bottom left, bottom right, top right; for the front face,
			// centre (0,0,10) minus right (10,0,0) plus up (0,10,0) gives top left (-10,10,10).
			Vector3[] corners = { centre - right + up, centre - right - up, centre + right - up, centre + right + up };
			Vector2[] texCoords = { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
			// The same two-triangle split as the quad indices, written out as six vertices because
			// no index buffer is used.
			int[] order = { 0, 1, 2, 0, 2, 3 };
			for(int i = 0; i < 6; i++)
			{
				vertices[start + i].m_Position = corners[order[i]];
				vertices[start + i].m_Color = System.Drawing.Color.White.ToArgb();
				vertices[start + i].m_TexCoords = texCoords[order[i]];
			}
		}
		#endregion

		#region Public Methods
			//Renders the skybox, call on where the camera stands to apper as being infinit big
		public void Render()
		{

			// Saved here and put back at the end of Render, since the sky box uses its own
			// projection.
			Matrix matrix = Engine.ProjectionMatrix;

			Engine.DeviceD3D.RenderState.CullMode = Cull.None;
			Engine.DeviceD3D.RenderState.Lighting = false;
			Engine.DeviceD3D.RenderState.ZBufferEnable = false;
			Engine.DeviceD3D.RenderState.ZBufferWriteEnable = false;

			// A field of view of 0.785 radians, the render target's aspect ratio, near plane 0.1
			// and far plane 10000, which easily holds the 10-unit cube.
			Engine.ProjectionMatrix = Matrix.PerspectiveFovLH(0.785f, (float)Engine.RenderTarget.Width/Engine.RenderTarget.Height, 0.1f, 10000.0f ); 

			Engine.DeviceD3D.Transform.World = this.World;

			// Only translation follows the camera, not rotation, so the faces keep their world
			// orientation as the view turns.
			World = Matrix.Translation( Engine.ActiveCamera.Position ); 

			Engine.DeviceD3D.Transform.World = World;

			Engine.DeviceD3D.SetStreamSource( 0, m_VB, 0 );
			Engine.DeviceD3D.VertexFormat = SkyBoxVertex.FVF;

			// Start vertices 0, 6, 12, 18, 24 and 30 match the AddFace blocks; each call draws two
			// triangles.
			Engine.DeviceD3D.SetTexture( 0, (Texture) m_TextureList[4] );
			Engine.DeviceD3D.DrawPrimitives( PrimitiveType.TriangleList, 0, 2 );

			Engine.DeviceD3D.SetTexture( 0, (Texture) m_TextureList[5] );
			Engine.DeviceD3D.DrawPrimitives( PrimitiveType.TriangleList, 6, 2 );

			Engine.DeviceD3D.SetTexture( 0, (Texture) m_TextureList[2] );
			Engine.DeviceD3D.DrawPrimitives( PrimitiveType.TriangleList, 12, 2 );

			Engine.DeviceD3D.SetTexture( 0, (Texture) m_TextureList[3] );
			Engine.DeviceD3D.DrawPrimitives( PrimitiveType.TriangleList, 18, 2 );

			Engine.DeviceD3D.SetTexture( 0, (Texture) m_TextureList[1] );
			Engine.DeviceD3D.DrawPrimitives( PrimitiveType.TriangleList, 24, 2 );

			Engine.DeviceD3D.SetTexture( 0, (Texture) m_TextureList[0] );
			Engine.DeviceD3D.DrawPrimitives( PrimitiveType.TriangleList, 30, 2 );

			Engine.DeviceD3D.SetTexture(0,null);

			// States are set to fixed values, not back to what they held before Render.
			Engine.DeviceD3D.RenderState.CullMode = Cull.CounterClockwise;
			Engine.DeviceD3D.RenderState.Lighting = true;
			Engine.DeviceD3D.RenderState.ZBufferEnable = true;
			Engine.DeviceD3D.RenderState.ZBufferWriteEnable = true;

			Engine.ProjectionMatrix = matrix;
			
		}

		#endregion
	}
}
