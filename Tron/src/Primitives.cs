/*
 * Holds a world matrix and a texture in static fields, so every caller shares the same values,
 * beside a vertex layout of position, diffuse colour and one texture coordinate.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
	public class Primitives
	{
		#region Private Structures
		private struct PrimitiveVertex
		{
			public Vector3 Position;
			public Int32 Color;
			public Vector2 TexCoords;
			/// <summary>
			/// The flags follow the field order of the struct: position, diffuse colour, one 2D
			/// texture coordinate.
			/// </summary>
			public static readonly VertexFormats FVF = VertexFormats.Position |
				VertexFormats.Diffuse | VertexFormats.Texture1;
		}
		#endregion

		#region Declarations
		private static VertexBuffer m_VB = null;
		private static Texture m_Texture = null;
		private static Matrix m_World = Matrix.Identity;
		#endregion

		#region Public Properties
		public static Matrix World
		{
			get{return m_World;}
			set{m_World = value;}
		}

		public static Texture Texture
		{
			get{return m_Texture;}
			set{m_Texture = value;}
		}
		#endregion
	}
}
