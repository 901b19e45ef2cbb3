using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
	/// <summary>
	/// A Rectangle whose texture steps through a texture sequence at FPS frames per second.
	/// </summary>
	public class Sprite : Rectangle
	{
		#region Declarations
		private System.Collections.ArrayList m_TextureSequence = null;
		/// <summary>
		/// time is compared with deadlines starting at 1/FPS, so it must be seconds counted from
		/// the sprite's start. At 24 frames change at about 0.042 s, 0.083 s and so on; at most one
		/// frame advances per Render call, and 0 gives an infinite step that freezes the first
		/// frame.
		/// </summary>
		private int m_FPS = 24;			//for speed
		private float m_FPSFactor = 0;
		private bool m_Active = false;
		private int m_ActiveFrame = 0;

		private int m_NumOfLoops = 1;
		private int m_NumOfLoopsCounter = 0;

		private int m_NumFrames = 0;
		#endregion

		#region Public Properties
		//decides how long eac frame shall be shown, the more frames the higher should be the fps as well
		public ArrayList TextureSequence
		{
			get{return m_TextureSequence;}
			set
			{
				m_TextureSequence = value;
				// null cannot be assigned; Render counts the frames again, so frames added to the
				// list later are played too.
				m_NumFrames = m_TextureSequence.Count;
			}
		}

		public int FPS
		{
			get{return m_FPS;}
			set{m_FPS = value;}
		}

		public int NumberOfLoops
		{
			get{return m_NumOfLoops;}
			set
			{
				// 0 is taken as 1; a negative count loops forever. After the last loop the final
				// frame stays on, and the counter is never reset, so the animation does not
				// replay.
				m_NumOfLoops = value;
				if(m_NumOfLoops == 0)
					m_NumOfLoops = 1;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Starts empty so Render falls back to the single Texture.
		/// </summary>
		public Sprite()
		{
			m_TextureSequence = new ArrayList();
		}
		#endregion

		#region Public Methods
		//What happens on render, ex. Show a grafical timer
		public override void Render (float time)
		{
			//if we have any texture in the sequence of this sprite
			if(m_TextureSequence.Count > 0)
			{
				m_NumFrames = m_TextureSequence.Count;
				//if we have to loop more
                if (m_NumOfLoopsCounter < m_NumOfLoops || m_NumOfLoops < 0)
                {

                    //If we are NOT currently running a sprite sequence then set it up to start
                    if (m_Active == false)
                    {
                        //fps framework makes so it can adjust the frame rate to the number
                        //of frames running so that it appears consistent on faster or slower computers
                        //The time passes passes a factor of 1, it counts 1, 1/24 etc to decide when a frame should be activated
                        m_FPSFactor = 1.0f / (m_FPS);
                        //We are active in this sprite now
                        m_Active = true;
                    }

                    //if we have to show a new frame
                    if (time >= m_FPSFactor)
                    {
                        //we have to play a new frame
                        m_ActiveFrame++;
                        //set the fps start, speedup makes us have to play these frames in shorter 
                        //time for each frame
                        m_FPSFactor += 1.0f / (m_FPS);
                    }
                    //if we have counted all frames
                    if (m_ActiveFrame >= m_NumFrames)
                    {
                        //we have to reset to play from the start again
                        m_ActiveFrame = 0;
                        //we have played the sprite once more
                        m_NumOfLoopsCounter++;
                        //show the last texture of the sprite to make the sprite much smarter
                        //animations like explosions last frame can be frozen
                        Engine.DeviceD3D.SetTexture(0, (Texture)m_TextureSequence[m_NumFrames - 1]);
                    } //else show the next frame
                    else
                        Engine.DeviceD3D.SetTexture(0, (Texture)m_TextureSequence[m_ActiveFrame]);
                }
                else
                    Engine.DeviceD3D.SetTexture(0, (Texture)m_TextureSequence[m_NumFrames - 1]);
			}
			else //set the one texture we have for a sprite that is not animated
				Engine.DeviceD3D.SetTexture (0, m_Texture);

			//must render eachtime or the changes each frame to colour would not show
			//otherwise we could have move this to set and only render at construct
			//to optimize performance.

			//normal
			int alpha = (int)this.Alpha;
			// Same tint as Rectangle.Render: Alpha is subtracted from each channel and the result
			// clamped to 0..255.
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

			m_Material.Diffuse = tmpColor;
			m_Material.Ambient = tmpColor;
			m_Material.Specular = tmpColor;
			m_Material.Emissive = tmpColor;

			Engine.DeviceD3D.Material = m_Material;
			Engine.DeviceD3D.RenderState.CullMode = Cull.None;
			Engine.DeviceD3D.RenderState.Lighting = true;
			Engine.DeviceD3D.RenderState.DiffuseMaterialSource = ColorSource.Material;

			Engine.DeviceD3D.Transform.World = World;

			Engine.DeviceD3D.VertexFormat = Vertex.FVF;
			// No SetTexture here; the frame texture chosen above is the one drawn.
			Engine.DeviceD3D.SetStreamSource(0,m_VB,0);

			Engine.DeviceD3D.Indices = m_IB;
			Engine.DeviceD3D.DrawIndexedPrimitives (PrimitiveType.TriangleList,0,0,4,0,2);
			// Unbound so the next draw does not inherit the sprite frame.
			Engine.DeviceD3D.SetTexture(0,null);

			Engine.DeviceD3D.RenderState.CullMode = Cull.CounterClockwise;
		}
		#endregion
	}
}
