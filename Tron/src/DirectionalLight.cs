/*
 * Builds a Direct3D directional light from the base class's colors and range plus its own
 * direction. The constructor fixes the type, and GetLight copies the current values onto the one
 * inherited Direct3D light and returns it.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron {
	public sealed class DirectionalLight : Light {

        private Vector3 m_Direction;

        public DirectionalLight() {
            m_Type = LightType.Directional;
        }

        public Vector3 Direction {
            get {
                return this.m_Direction;
            }
            set {
                this.m_Direction = value;
            }
        }

        public override Microsoft.DirectX.Direct3D.Light GetLight() {
            m_Light.Type = this.Type;
            m_Light.Ambient = this.Ambient;
            m_Light.Direction = this.Direction;
            m_Light.Diffuse = this.Diffuse;
            m_Light.Range = this.Range;
            m_Light.Specular = this.Specular;

            return m_Light;
        }
	}
}
