/*
 * Declares shared engine types: an input device choice, keyframe kinds, end-of-scene flags, a
 * static text drawer over a Direct3D font, and a lit triangle object. Text keeps one font for all
 * callers, and SetFont replaces it. Triangle fills a three-vertex buffer once. On each Render it
 * derives a material colour from its red, green, blue and Alpha values, sets device state, draws
 * with its inherited World matrix and restores culling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace Tron
{
  public enum InputDeviceType
  {
    KEYBOARD,
    MOUSE
  }

  /// <summary>
  /// The types of an object's keyframe: KeyFrame.Type is an int and Object.FollowPath switches on
  /// it. Straight keys interpolate to the next key, curved keys follow the bezier through P1..P4.
  /// </summary>
  public class KeyFrameType
  {
    public const int Straight = 0;
    public const int Curved = 1;
  }

  /// <summary>
  /// The values are separate bits (1 and 16), so they can be combined: Cinematic | ShowInfo is
  /// 0x11.
  /// </summary>
  public enum EndSceneFlags
  {
    None = 0,
    Cinematic = 0x1,
    ShowInfo = 0x10
  }

  // ==========================================================================================================================================================
  // Text

  public class Text
  {

    //**********************************************************************
    // Members

    static Font m_Font = new Font( Engine.DeviceD3D, new System.Drawing.Font( "MS Sans Serif", 7f, System.Drawing.FontStyle.Bold ) );

    //**********************************************************************
    // Getter & Setter

    public static Font Font { get { return m_Font; } set { m_Font = value; } }

    //**********************************************************************
    // Methods

    public static void SetFont( System.Drawing.Font font )
    {
      // A null font is ignored so the current font stays; otherwise the old Direct3D font is
      // disposed before its replacement is created.
      if ( font != null )
      {
        if ( m_Font != null )
          m_Font.Dispose();
        m_Font = new Font( Engine.DeviceD3D, font );
      }
    }

    public static void DrawText( string text, int x, int y, Color color )
    {
      if ( m_Font != null )
      {
        // The layout box starts at (x, y) and is as large as the render target, with word breaking
        // and no clipping; passing no sprite makes the font draw on its own.
        m_Font.DrawText( null, text, new System.Drawing.Rectangle( x, y, Engine.RenderTarget.Width, Engine.RenderTarget.Height ), DrawTextFormat.NoClip | DrawTextFormat.ExpandTabs | DrawTextFormat.WordBreak, color );
      }
      else
      {
        throw new System.Exception( "Text konnt nicht ausgegeben werden -> Text::m_Font == null" );
      }
    }
  }
  // ==========================================================================================================================================================
  // Triangle

  public class Triangle : Object
  {
    //**********************************************************************
    // Members

    struct Vertex
    {
      /// <summary>
      /// Field order must match the FVF below (position, diffuse colour, one texture coordinate
      /// set), because Direct3D reads the buffer in that layout.
      /// </summary>
      public Vector3 Position;
      public int	Color;
      public Vector2 TexCoords;

      public static readonly VertexFormats FVF = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;
    };

    VertexBuffer m_VB;
    Texture m_Texture;
    Vertex[] m_Vertices;
    float m_Alpha;
    Material m_Material;

    int m_Red;
    int m_Green;
    int m_Blue;

    //**********************************************************************
    // Getter & Setter

    public int Red { get { return m_Red; } set { m_Red = value; } }
    public int Green { get { return m_Green; } set { m_Green = value; } }
    public int Blue { get { return m_Blue; } set { m_Blue = value; } }
    /// <summary>
    /// Clamped to 0..255; Render subtracts it from each channel, so higher values darken the
    /// triangle.
    /// </summary>
    public float Alpha
    { get { return m_Alpha; }
      set 
      { 
        m_Alpha = value;
        if ( m_Alpha >= 255 ) 
        { 
          m_Alpha = 255.0F; 
        }
        if ( m_Alpha <= 0 ) 
        { 
          m_Alpha = 0; 
        } 
      } 
    }
    public Texture Texture { get { return m_Texture; } set { m_Texture = value; } }

    //**********************************************************************
    // Constructor

    /// <summary>
    /// Builds one triangle centred on the origin in the XY plane and its vertex buffer.
    /// </summary>
    public Triangle()
    {
      m_Vertices = new Vertex[3];
      m_Vertices[0].Position = new Vector3( -0.5f, -0.5f, 0.0f );
      m_Vertices[0].TexCoords = new Vector2( 0.0f, 1.0f );
      // The apex at top centre samples the middle of the texture's top edge.
      m_Vertices[1].Position = new Vector3( 0.0f, 0.5f, 0.0f );
      m_Vertices[1].TexCoords = new Vector2( 0.5f, 0.0f );
      m_Vertices[2].Position = new Vector3( 0.5f, -0.5f, 0.0f );
      m_Vertices[2].TexCoords = new Vector2( 1.0f, 1.0f );
      for ( int i = 0; i < 3; i++ )
      {
        m_Vertices[i].Color = Color.White.ToArgb();
      }
      m_Material = new Material();
      m_VB = new VertexBuffer( typeof( Vertex ), 3, Engine.DeviceD3D, Usage.None, Vertex.FVF, Pool.Managed );
      // The vertex data is not changed after this; size and placement come from the World
      // transform in Render.
      m_VB.SetData( m_Vertices, 0, LockFlags.None );
    }

    //**********************************************************************
    // Methods
    
    public void Render()
    {
      int AColor = (int) m_Alpha;
      // Each channel is reduced by Alpha and clamped to 0..255: Red 200 with Alpha 50 gives 150,
      // and Alpha 255 turns any colour black.
      int RColor = m_Red - AColor;
      int GColor = m_Green - AColor;
      int BColor = m_Blue - AColor;
      if ( RColor >= 255 )
      { 
        RColor = 255; 
      }
      if ( RColor <= 0 )
      { 
        RColor = 0; 
      }
      if ( GColor >= 255 )
      {
        GColor = 255;
      }
      if ( GColor <= 0 )
      {
        GColor = 0;
      }
      if ( BColor >= 255 )
      {
        BColor = 255;
      }
      if ( BColor <= 0 )
      {
        BColor = 0;
      }

      System.Drawing.Color OutPutColor = System.Drawing.Color.FromArgb( RColor, GColor, BColor );
      m_Material.Diffuse = OutPutColor;
      m_Material.Ambient = OutPutColor;
      m_Material.Specular = OutPutColor;
      // Setting Emissive to the same colour makes the triangle show at least this colour whatever
      // lights are active.
      m_Material.Emissive = OutPutColor;

      Engine.DeviceD3D.Material = m_Material;
      Engine.DeviceD3D.RenderState.CullMode = Cull.None;
      Engine.DeviceD3D.RenderState.Lighting = true;
      // Takes diffuse from the material rather than from the white vertex colours.
      Engine.DeviceD3D.RenderState.DiffuseMaterialSource = ColorSource.Material;
      // The World matrix comes from the base class and places the unit-sized triangle.
      Engine.DeviceD3D.Transform.World = World;

      Engine.DeviceD3D.SetStreamSource( 0, m_VB, 0 );
      Engine.DeviceD3D.VertexFormat = Vertex.FVF;
      Engine.DeviceD3D.SetTexture( 0, m_Texture );
      Engine.DeviceD3D.DrawPrimitives( PrimitiveType.TriangleList, 0, 1 );
      // Unbinds the texture and restores counter-clockwise culling, but lighting stays enabled.
      Engine.DeviceD3D.SetTexture( 0, null );

      Engine.DeviceD3D.RenderState.CullMode = Cull.CounterClockwise;
    }
  }
}
