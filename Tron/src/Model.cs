using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
	/// <summary>
	/// A mesh drawn subset by subset, subset i using Materials[i] and Textures[i].
	/// </summary>
	public class Model :Object
	{
		private Mesh		m_Mesh				= null;
		private Material[]	m_Materials			= null;
		private Texture[]	m_Textures			= null;
		private Vector3		m_MeshCenter;
		private float		m_BoundingSphere;

		public Mesh Mesh
		{
			get{ return m_Mesh;}
			set{ m_Mesh = value;}
		}

		public Material[] Materials
		{
			get{ return m_Materials;}
			set{ m_Materials = value;}
		}

		public Texture[] Textures
		{
			get{ return m_Textures;}
			set{ m_Textures = value;}
		}

		//the radius of the models bounding sphere
		public float BoundingSphere
		{
			get{ return m_BoundingSphere;}
			set{ m_BoundingSphere = value;}
		}

		public void Render (float time, bool withMeshMatTex)
		{
			Engine.DeviceD3D.Transform.World = m_World;
			Texture boundTexture = (Texture)Engine.DeviceD3D.GetTexture( 0 );
			// Materials must be set; a model loaded from a file with no materials keeps it null.
			for( int i=0; i < m_Materials.Length; i++ )
			{
				//mostly used for normalmapping since there is no mat or tex for the normal map in xfile
				if(withMeshMatTex)
				{
					// A null entry draws with the texture bound before Render, not an earlier subset's.
					Engine.DeviceD3D.SetTexture( 0, m_Textures[i] != null ? m_Textures[i] : boundTexture );
					Engine.DeviceD3D.Material = m_Materials[i];
				}
				m_Mesh.DrawSubset( i );
			}
		}


		public void CalculateBoundingSphere()
		{
			if (m_Mesh != null)
			{
				using(VertexBuffer vb = m_Mesh.VertexBuffer)
				{
					// Locking 0, 0 maps the whole buffer; the computed centre is in mesh space and
					// kept only in m_MeshCenter.
					GraphicsStream gs = vb.Lock( 0, 0, LockFlags.None );
					BoundingSphere = Geometry.ComputeBoundingSphere( gs, m_Mesh.NumberVertices,
						m_Mesh.VertexFormat, out m_MeshCenter );
					vb.Unlock();
				}
			}
		}
	}
}
