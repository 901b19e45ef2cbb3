/*
 * Measures elapsed time with the Windows high-resolution performance counter and turns it into a
 * frame rate. Init must run first to read the tick frequency, and Start then sets the baseline.
 * Every read of ElapsedMilliseconds or ElapsedSeconds returns the time since the previous read and
 * moves the baseline forward, so the two share one clock. LoopStart and LoopEnd each take such a
 * reading, which makes LoopEnd's value the span between the two calls.
 */
using System;
using System.Runtime.InteropServices;

namespace Tron
{
  public class Timer
  {
    //**********************************************************************
    // Internals
    [DllImport( "kernel32" )]
    private static extern bool QueryPerformanceFrequency( ref long Frequency );
    [DllImport( "kernel32" )]
    private static extern bool QueryPerformanceCounter( ref long Count );
    //**********************************************************************
    // Members

    static bool m_Initialized = false;
    static long m_LastTime = 0;
    static long m_CurrentTime = 0;
    /// <summary>
    /// Counter ticks per second from Init; divides tick differences into seconds.
    /// </summary>
    static long m_TicksPerSecond = 0;
    static double m_ElapsedSeconds = 0;
    static double m_ElapsedMilliseconds = 0;
    static float m_LoopStartTime = 0;
    static float m_LoopEndTime = 0;
    static float m_FPS = 0;
    static float m_FrameTime = 0;
    
    //**********************************************************************
    // Methods

    public static void Init()
    {
      if ( QueryPerformanceFrequency( ref m_TicksPerSecond ) == false )
      {
        throw new System.Exception( "Performance Counters are not supported on this system!" );
      }
      m_Initialized = true;
    }

    public static void Start()
    {
      if ( m_Initialized == false )
      {
        throw new System.Exception( "Timer not initialized!" );
      }
      // Sets the baseline that the first elapsed-time read is measured from.
      QueryPerformanceCounter( ref m_LastTime );
    }
    //**********************************************************************
    // Methods
    public static void LoopStart()
    {
      m_LoopStartTime = (float) ElapsedMilliseconds;
    }
    public static void LoopEnd()
    {
      m_LoopEndTime = (float) ElapsedMilliseconds;
      // Because LoopStart's read moved the baseline, this is the time since LoopStart in
      // milliseconds: 16 ms gives FPS 62.5 and FrameTime 0.016 seconds.
      float TimeBetweenLoops = m_LoopEndTime;
      // A zero reading would divide by zero, so Engine.MaxFPS is used instead.
      if ( TimeBetweenLoops <= 0 )
      {
        m_FPS = Engine.MaxFPS;
        m_FrameTime = 1.0F / m_FPS;
      }
      else
      {
        m_FPS = 1000.0F / TimeBetweenLoops;
        m_FrameTime = ( 0.001F ) * TimeBetweenLoops;
      }
    }
    //**********************************************************************
    // Getter & Setter

    public static double ElapsedMilliseconds
    {
      get
      {
        if ( m_Initialized == false )
        {
          throw new System.Exception( "Timer not initialized!" );
        }
        QueryPerformanceCounter( ref m_CurrentTime );
        m_ElapsedMilliseconds = ( (double) ( m_CurrentTime - m_LastTime ) / m_TicksPerSecond * 1000 );
        // Moving the baseline makes each read consume its interval, so a second read straight
        // after returns almost zero.
        m_LastTime = m_CurrentTime;
        return m_ElapsedMilliseconds;
      }
    }
    
    public static double ElapsedSeconds
    {
      get
      {
        if ( m_Initialized == false )
        {
          throw new System.Exception( "Timer not initialized!" );
        }
        QueryPerformanceCounter( ref m_CurrentTime );
        m_ElapsedSeconds = ( m_CurrentTime - m_LastTime ) / (double) m_TicksPerSecond;
        m_LastTime = m_CurrentTime;
        return m_ElapsedSeconds;
      }
    }
    
    public static float FPS { get { return m_FPS; } }
    public static float FrameTime { get { return m_FrameTime; } }
    public static float LoopStartTime { get { return m_LoopStartTime; } }
    public static float LoopEndTime { get { return m_LoopEndTime; } }
  }
}
