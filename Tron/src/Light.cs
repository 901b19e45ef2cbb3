/*
 * Abstract base for engine lights, holding diffuse, specular and ambient colors, a range and an
 * enabled flag. Each subclass sets m_Type in its constructor, because Type has no setter. Each
 * subclass also implements GetLight to copy these values into the shared m_Light object and return
 * it. Colors start as new Color(), which is Color.Empty, the range starts at 0, and lights start
 * enabled.
 */
using System;
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron {
	public abstract class Light {
		public Light() {
            m_Enabled = true;
        }

        /// <summary>
        /// Created once per light and overwritten by each GetLight call, not rebuilt on every call.
        /// </summary>
        protected Microsoft.DirectX.Direct3D.Light m_Light = new Microsoft.DirectX.Direct3D.Light();
        protected LightType m_Type;
        protected Color m_Diffuse = new System.Drawing.Color();
        protected Color m_Specular = new System.Drawing.Color();
        protected Color m_Ambient = new System.Drawing.Color();
        protected float m_Range = 0;
        protected bool m_Enabled;

        public LightType Type {
            get {
                return this.m_Type;
            }
        }

        public Color Diffuse {
            get {
                return this.m_Diffuse;
            }
            set {
                this.m_Diffuse = value;
            }
        }

        public Color Specular {
            get {
                return this.m_Specular;
            }
            set {
                this.m_Specular = value;
            }
        }

        public Color Ambient {
            get {
                return this.m_Ambient;
            }
            set {
                this.m_Ambient = value;
            }
        }

        public float Range {
            get {
                return this.m_Range;
            }
            set {
                this.m_Range = value;
            }
        }

        public bool Enable {
            get {
                return this.m_Enabled;
            }
            set {
                this.m_Enabled = value;
            }
        }

		public abstract Microsoft.DirectX.Direct3D.Light GetLight();
	}
}
