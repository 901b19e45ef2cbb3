/*
 * Draws a textured screen-space rectangle with Direct3D and can fade its brightness in and out
 * over time. The constructor builds four pre-transformed corners and a fixed two-triangle index
 * buffer. Render and Fade each recompute the corners from Position, Width and Height and tint them
 * with a grey level taken from Alpha. They then copy the corners into the vertex buffer and issue
 * one indexed draw. Fade works out Alpha from the time it is given, keeping its start time in
 * fields across calls, and both draw methods finish with the texture unbound and culling set to
 * counter-clockwise.
 */
using System.Drawing;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Tron
{
  // ==========================================================================================================================================================
  // Sprite

  public class Sprite2D
  {
    //**********************************************************************
    // Members

    Texture m_Texture;
    VertexBuffer m_VB;
    IndexBuffer m_IB;
    /// <summary>
    /// Two triangles over corners 0-1-2 and 0-2-3 share the diagonal from corner 0 to corner 2, so
    /// four vertices cover the whole rectangle.
    /// </summary>
    static readonly short[] m_Indices = new short[] { 0, 1, 2, 0, 2, 3 };
    /// <summary>
    /// Render and Fade overwrite X, Y and Color on each call, while texture coordinates and Rhw are
    /// set once in the constructor.
    /// </summary>
    CustomVertex.TransformedColoredTextured[] m_Vertices;
    float m_Width;
    float m_Height;
    float m_Alpha;
    Vector2 m_Position;
    float m_FadeDuration;
    float m_FadeStayStill;
    bool m_FadeOut;
    /// <summary>
    /// Set on the first Fade call to that call's time plus FadeDuration; every later phase of the
    /// fade is measured from it.
    /// </summary>
    float m_FadeTimeEnd;
    /// <summary>
    /// Set by the first Fade call and not cleared afterwards, so the fade timeline stays anchored
    /// to that call.
    /// </summary>
    bool m_FadeActive;
    /// <summary>
    /// When true, Fade skips the fade-in and the hold and only fades from 255 down to 0 over
    /// FadeDuration.
    /// </summary>
    public bool m_StartWithFadeOut;

    //**********************************************************************
    // Getter & Setter

    public float FadeDuration { get { return m_FadeDuration; } set { m_FadeDuration = value; } }
    public float FadeStayStill { get { return m_FadeStayStill; } set { m_FadeStayStill = value; } }
    public bool FadeOut { get { return m_FadeOut; } set { m_FadeOut = value; } }
    public Texture Texture { get { return m_Texture; } set { m_Texture = value; } }
    public float Width { get { return m_Width; } set { m_Width = value; } }
    public float Height { get { return m_Height; } set { m_Height = value; } }
    /// <summary>
    /// Clamps to 0..255, so 300 stores 255 and -40 stores 0; Fade relies on this because its
    /// formulas run outside that range before and after each phase.
    /// </summary>
    public float Alpha { get { return m_Alpha; } set { m_Alpha = value; if ( m_Alpha >= 255.0f ) { m_Alpha = 255.0f; } if ( m_Alpha <= 0 ) { m_Alpha = 0; } } }
    public Vector2 Position { get { return m_Position; } set { m_Position = value; } }

    //**********************************************************************
    // Constructor

    public Sprite2D( float width, float height )
    {
      m_Width = width;
      m_Height = height;
      // Ecken wie bei m_Indices: 0 oben links, 1 unten links, 2 unten rechts, 3 oben rechts
      m_Vertices = new CustomVertex.TransformedColoredTextured[4];
      // Corner 0 keeps the default (0,0), corner 1 gets (0,1), corner 2 gets (1,1) and corner 3
      // gets (1,0), so the whole texture maps upright onto the rectangle.
      m_Vertices[1].Tv = 1.0f;
      m_Vertices[2].Tu = 1.0f;
      m_Vertices[2].Tv = 1.0f;
      m_Vertices[3].Tu = 1.0f;
      for ( int i = 0; i < 4; i++ )
      {
        // Rhw of 1 marks the positions as already transformed, so X and Y are used directly as
        // screen pixels.
        m_Vertices[i].Rhw = 1.0f;
      }
      m_VB = new VertexBuffer( typeof( CustomVertex.TransformedColoredTextured ), 4, Engine.DeviceD3D, Usage.None, CustomVertex.TransformedColoredTextured.Format, Pool.Managed );
      m_IB = new IndexBuffer( typeof( short ), m_Indices.Length, Engine.DeviceD3D, Usage.None, Pool.Managed );
      // Indices never change, so they are written once here, while the vertex buffer is refilled
      // on every draw.
      m_IB.SetData( m_Indices, 0, LockFlags.None );
    }

    //**********************************************************************
    // Methods

    public virtual void Render( float time )
    {
      // Ausgabewerte berechnen
      m_Vertices[0].X = m_Position.X;
      m_Vertices[0].Y = m_Position.Y;
      // The three-argument FromArgb gives an opaque colour whose red, green and blue all equal
      // Alpha, so Alpha 128 yields grey (128,128,128) and acts as brightness, not transparency.
      m_Vertices[0].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
      m_Vertices[1].X = m_Position.X;
      m_Vertices[1].Y = m_Position.Y + Height;
      m_Vertices[1].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
      m_Vertices[2].X = m_Position.X + Width;
      m_Vertices[2].Y = m_Position.Y + Height;
      m_Vertices[2].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
      m_Vertices[3].X = m_Position.X + Width;
      m_Vertices[3].Y = m_Position.Y;
      m_Vertices[3].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
      // Ausgabewerte in VertexBuffer schreiben
      m_VB.Lock( 0, 0, LockFlags.None );
      m_VB.SetData( m_Vertices, 0, LockFlags.None );
      m_VB.Unlock();

      // Culling is off so the quad shows whatever its winding order.
      Engine.DeviceD3D.RenderState.CullMode = Cull.None;
      Engine.DeviceD3D.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
      Engine.DeviceD3D.SetStreamSource( 0, m_VB, 0 );
      Engine.DeviceD3D.SetTexture( 0, m_Texture );
      Engine.DeviceD3D.Indices = m_IB;

      Engine.DeviceD3D.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, 4, 0, 2 );

      // Resets texture and culling so later draws don't inherit this sprite's state.
      Engine.DeviceD3D.SetTexture( 0, null );
      Engine.DeviceD3D.RenderState.CullMode = Cull.CounterClockwise;
    }

    /// <summary>
    /// Take FadeDuration 2, FadeStayStill 3 and a first call at time 10, which sets the fade-in to
    /// end at 12. Alpha is 127.5 at time 11 and is held at 255 from 12 to 15. If FadeOut is set it
    /// is back at 127.5 at time 16, and if FadeOut is not set nothing is drawn after 15.
    /// </summary>
    public void Fade( float time )
    {
      Engine.DeviceD3D.RenderState.CullMode = Cull.None;
      Engine.DeviceD3D.VertexFormat = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
      Engine.DeviceD3D.SetTexture( 0, m_Texture );
      Engine.DeviceD3D.Indices = m_IB;

      if ( m_StartWithFadeOut == true )
      {
        if ( m_FadeActive == false )
        {
          m_FadeTimeEnd = time + m_FadeDuration;
          m_FadeActive = true;
        }

        // m_FadeTimeEnd minus FadeDuration is the first call's time. With duration 2 starting at
        // 10, time 11 gives 0.5 and Alpha 127.5, and past 12 the result turns negative, so the
        // setter clamps it and the sprite keeps drawing black.
        float LocalActualTime = time - ( m_FadeTimeEnd - m_FadeDuration );
        float LocalPercentual = LocalActualTime / m_FadeDuration;
        Alpha = 255 - 255 * LocalPercentual;

        // Ausgabewerte berechnen
        m_Vertices[0].X = m_Position.X;
        m_Vertices[0].Y = m_Position.Y;
        m_Vertices[0].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
        m_Vertices[1].X = m_Position.X;
        m_Vertices[1].Y = m_Position.Y + Height;
        m_Vertices[1].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
        m_Vertices[2].X = m_Position.X + Width;
        m_Vertices[2].Y = m_Position.Y + Height;
        m_Vertices[2].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
        m_Vertices[3].X = m_Position.X + Width;
        m_Vertices[3].Y = m_Position.Y;
        m_Vertices[3].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
        // Ausgabewerte in VertexBuffer schreiben
        m_VB.Lock( 0, 0, LockFlags.None );
        m_VB.SetData( m_Vertices, 0, LockFlags.None );
        m_VB.Unlock();

        Engine.DeviceD3D.SetStreamSource( 0, m_VB, 0 );
        Engine.DeviceD3D.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, 4, 0, 2 );
      }
      else
      {
        // This first call only anchors the timeline and draws nothing this frame.
        if ( m_FadeActive == false )
        {
          m_FadeTimeEnd = time + m_FadeDuration;
          m_FadeActive = true;
        }
        else if ( ( time >= m_FadeTimeEnd + m_FadeStayStill ) && ( m_FadeOut == true ) )
        {
          float Local_ActualTime = time - ( m_FadeTimeEnd + m_FadeStayStill );
          float Local_Percentual = Local_ActualTime / m_FadeDuration;
          Alpha = 255 - 255 * Local_Percentual;

          // Ausgabewerte berechnen
          m_Vertices[0].X = m_Position.X;
          m_Vertices[0].Y = m_Position.Y;
          m_Vertices[0].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          m_Vertices[1].X = m_Position.X;
          m_Vertices[1].Y = m_Position.Y + Height;
          m_Vertices[1].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          m_Vertices[2].X = m_Position.X + Width;
          m_Vertices[2].Y = m_Position.Y + Height;
          m_Vertices[2].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          m_Vertices[3].X = m_Position.X + Width;
          m_Vertices[3].Y = m_Position.Y;
          m_Vertices[3].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          // Ausgabewerte in VertexBuffer schreiben
          m_VB.Lock( 0, 0, LockFlags.None );
          m_VB.SetData( m_Vertices, 0, LockFlags.None );
          m_VB.Unlock();

          Engine.DeviceD3D.SetStreamSource( 0, m_VB, 0 );
          Engine.DeviceD3D.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, 4, 0, 2 );
        }
        else if ( time <= m_FadeTimeEnd + m_FadeStayStill )
        {
          // The elapsed fraction passes 1 after the fade-in, and the setter's clamp to 255
          // produces the hold at full brightness.
          float Local_ActualTime = time - ( m_FadeTimeEnd - m_FadeDuration );
          float Local_Percentual = Local_ActualTime / m_FadeDuration;
          Alpha = 255.0F * Local_Percentual;

          // Ausgabewerte berechnen
          m_Vertices[0].X = m_Position.X;
          m_Vertices[0].Y = m_Position.Y;
          m_Vertices[0].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          m_Vertices[1].X = m_Position.X;
          m_Vertices[1].Y = m_Position.Y + Height;
          m_Vertices[1].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          m_Vertices[2].X = m_Position.X + Width;
          m_Vertices[2].Y = m_Position.Y + Height;
          m_Vertices[2].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          m_Vertices[3].X = m_Position.X + Width;
          m_Vertices[3].Y = m_Position.Y;
          m_Vertices[3].Color = System.Drawing.Color.FromArgb( (int)Alpha, (int)Alpha, (int)Alpha ).ToArgb();
          // Ausgabewerte in VertexBuffer schreiben
          m_VB.Lock( 0, 0, LockFlags.None );
          m_VB.SetData( m_Vertices, 0, LockFlags.None );
          m_VB.Unlock();

          Engine.DeviceD3D.SetStreamSource( 0, m_VB, 0 );
          Engine.DeviceD3D.DrawIndexedPrimitives( PrimitiveType.TriangleList, 0, 0, 4, 0, 2 );
        }
      }

      Engine.DeviceD3D.SetTexture( 0, null );
      Engine.DeviceD3D.RenderState.CullMode = Cull.CounterClockwise;
    }
  }
}
