/*
 * Holds the settings of a spot light and copies them, with the Ambient, Diffuse, Specular and
 * Range values from the base Light, into the Direct3D light that GetLight returns. Besides the
 * point light's values it carries a direction, two cone angles and a falloff.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
	public sealed class SpotLight : Light
	{
		private Vector3 m_Direction;
		private Vector3 m_Position;
		private float m_Attenuation0;
		private float m_Attenuation1;
		private float m_Attenuation2;
		private float m_FallOff;
		/// <summary>
		/// Passed to Direct3D unchanged, which reads the cone angles in radians with the inner cone
		/// inside the outer.
		/// </summary>
		private float m_InnerConeAngle;
		private float m_OuterConeAngle;
		

		public SpotLight()
		{
			// Sets the inherited type field once; this class offers no way to change it.
			m_Type = LightType.Spot;
		}

		public float Attenuation0
		{
			get{return m_Attenuation0;}
			set{m_Attenuation0 = value;}
		}
			
		public float Attenuation1
		{
			get{return m_Attenuation1;}
			set{m_Attenuation1 = value;}
		}

		public float Attenuation2
		{
			get{return m_Attenuation2;}
			set{m_Attenuation2 = value;}
		}

		public float FallOff
		{
			get{return m_FallOff;}
			set{m_FallOff = value;}
		}

		public float InnerConeAngle
		{
			get{return m_InnerConeAngle;}
			set{m_InnerConeAngle = value;}
		}

		public float OuterConeAngle
		{
			get{return m_OuterConeAngle;}
			set{m_OuterConeAngle = value;}
		}

		public Vector3 Direction
		{
			get{return m_Direction;}
			set{m_Direction = value;}
		}

		public Vector3 Position
		{
			get{return m_Position;}
			set{m_Position = value;}
		}

		/// <summary>
		/// Writes every field into the inherited m_Light on each call, so the returned light
		/// matches the current property values.
		/// </summary>
		public override Microsoft.DirectX.Direct3D.Light GetLight ()
		{
			m_Light.Type = this.Type;
			m_Light.Ambient = this.Ambient;
			m_Light.Attenuation0 = this.Attenuation0;
			m_Light.Attenuation1 = this.Attenuation1;
			m_Light.Attenuation2 = this.Attenuation2;
			m_Light.Direction = this.Direction;
			m_Light.Diffuse = this.Diffuse;
			m_Light.Position = this.Position;
			m_Light.Range = this.Range;
			m_Light.Specular = this.Specular;
			m_Light.Falloff = this.FallOff;
			m_Light.InnerConeAngle = this.InnerConeAngle;
			m_Light.OuterConeAngle = this.OuterConeAngle;

			return m_Light;
		}
	}
}
