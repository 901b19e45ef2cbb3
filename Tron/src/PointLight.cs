/*
 * Holds the settings of a point light and copies them, together with the Ambient, Diffuse,
 * Specular and Range values from the base Light, into the Direct3D light returned by GetLight.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
	public sealed class PointLight : Light
	{
		private Vector3 m_Position;
		private float m_Attenuation0;
		private float m_Attenuation1;
		private float m_Attenuation2;

		public PointLight()
		{
			// Sets the inherited type field once; this class offers no way to change it.
			m_Type = LightType.Point;
		}

		public float Attenuation0
		{
			get{ return m_Attenuation0;}
			set{ m_Attenuation0 = value;}
		}

		public float Attenuation1
		{
			get{ return m_Attenuation1;}
			set{ m_Attenuation1 = value;}
		}

		public float Attenuation2
		{
			get{ return m_Attenuation2;}
			set{ m_Attenuation2 = value;}
		}

		public Vector3 Position
		{
			get{ return m_Position;}
			set{ m_Position = value;}
		}

		/// <summary>
		/// Overwrites the fields of the inherited m_Light on each call and returns it; direction
		/// and cone fields are left as they are.
		/// </summary>
		public override Microsoft.DirectX.Direct3D.Light GetLight ()
		{
			m_Light.Type = this.Type;
			m_Light.Ambient = this.Ambient;
			m_Light.Attenuation0 = this.Attenuation0;
			m_Light.Attenuation1 = this.Attenuation1;
			m_Light.Attenuation2 = this.Attenuation2;
			m_Light.Diffuse = this.Diffuse;
			m_Light.Position = this.Position;
			m_Light.Range = this.Range;
			m_Light.Specular = this.Specular;
			return m_Light;
		}
	}
}
