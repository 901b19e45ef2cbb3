// Stand-in for Managed DirectX 1.1's AudioVideoPlayback: no sound is played (the device is not
// rebuilt); the position runs with the clock while playing, from the position last set.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.DirectX.AudioVideoPlayback
{
	public class Audio : IDisposable
	{
		Stopwatch m_Clock = new Stopwatch();
		double m_Start;
		bool m_Paused;

		public Audio(string fileName, bool autoRun)
		{
			if (!File.Exists(fileName))
				throw new FileNotFoundException("Audio file not found", fileName);
			if (autoRun)
				Play();
		}

		/// <summary>
		/// Seconds from the start of the file.
		/// </summary>
		public double CurrentPosition
		{
			get { return m_Start + m_Clock.Elapsed.TotalSeconds; }
			set
			{
				m_Start = value;
				if (m_Clock.IsRunning)
					m_Clock.Restart();
				else
					m_Clock.Reset();
			}
		}

		public bool Paused { get { return m_Paused; } }

		public void Play()
		{
			m_Paused = false;
			m_Clock.Start();
		}

		public void Pause()
		{
			m_Paused = true;
			m_Clock.Stop();
		}

		public void Stop()
		{
			m_Paused = false;
			m_Clock.Stop();
			CurrentPosition = 0;
		}

		public void Dispose()
		{
			Stop();
		}
	}
}
