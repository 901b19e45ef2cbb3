/*
 * Wraps one Audio stream for playback: Play seeks and starts, Pause stops in place, Continue
 * resumes, and Pos reports where the stream is now.
 */
using Microsoft.DirectX.AudioVideoPlayback;

namespace Tron
{
	public class Music
	{
		private Audio m_Stream = null; //music file
		private float m_Pos = 0;

		public Music (Audio stream)
		{
			this.m_Stream = stream;
		}

		public float Pos
		{
			get
			{
				// Each read overwrites the stored value with the stream's live position, so a
				// value assigned through the setter is never returned.
				m_Pos = (float)m_Stream.CurrentPosition;
				return m_Pos;
			}
			set{ m_Pos = value;}
		}

		public Audio Stream
		{
			get{ return m_Stream;}
			set{ m_Stream = value;}
		}

		public void Play(float position)
		{
			m_Stream.CurrentPosition = position;
			m_Stream.Play();
		}

		public void Dispose()
		{
			this.Stream.Dispose();
		}
		public void Stop()
		{
			this.Stream.Stop();
		}

		public void Pause()
		{
			this.Stream.Pause();
		}

		public void Continue()
		{
			// A paused stream resumes where it stopped; in any other state playback restarts from
			// 0.
			if(this.Stream.Paused)
				this.Stream.Play();
			else
				this.Play(0);
		}
	}
}
