// Stand-in for Managed DirectX 1.1's DirectInput: the keyboard and the mouse are read from the
// WinForms control behind the handle given to SetCooperativeLevel. A key pressed and released
// between two reads still reads as pressed once; the mouse reads as movement since the last read.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
	public enum Key { Escape, S, W, F12 }

	[Flags]
	public enum CooperativeLevelFlags { NonExclusive = 0x2, Background = 0x8 }

	public sealed class SystemGuid
	{
		public static readonly Guid Keyboard = new Guid("6f1d2b61-d5a0-11cf-bfc7-444553540000");
		public static readonly Guid Mouse = new Guid("6f1d2b60-d5a0-11cf-bfc7-444553540000");
	}

	public class DeviceProperties
	{
		public bool AxisModeAbsolute;
	}

	public class KeyboardState
	{
		Hashtable m_Down;
		Hashtable m_Tapped;

		internal KeyboardState(Hashtable down, Hashtable tapped)
		{
			m_Down = (Hashtable)down.Clone();
			m_Tapped = tapped;
		}

		/// <summary>
		/// A key released since the last read of it reads as pressed this once.
		/// </summary>
		public bool this[Key key]
		{
			get
			{
				bool pressed = m_Down.ContainsKey(key) || m_Tapped.ContainsKey(key);
				m_Tapped.Remove(key);
				return pressed;
			}
		}
	}

	public struct MouseState
	{
		public int X;
		public int Y;
	}

	public class Device
	{
		Guid m_Type;
		DeviceProperties m_Properties = new DeviceProperties();
		Hashtable m_Down = new Hashtable();
		Hashtable m_Tapped = new Hashtable();
		Point m_Mouse;
		Point m_MouseRead;

		public Device(Guid deviceGuid)
		{
			m_Type = deviceGuid;
		}

		public DeviceProperties Properties { get { return m_Properties; } }

		public void SetCooperativeLevel(IntPtr hwnd, CooperativeLevelFlags flags)
		{
			Control control = Control.FromHandle(hwnd);
			if (m_Type == SystemGuid.Keyboard)
			{
				control.KeyDown += new KeyEventHandler(OnKeyDown);
				control.KeyUp += new KeyEventHandler(OnKeyUp);
			}
			else
			{
				m_Mouse = m_MouseRead = Control.MousePosition;
				control.MouseMove += new MouseEventHandler(OnMouseMove);
			}
		}

		public void Acquire()
		{
		}

		void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (Enum.IsDefined(typeof(Key), e.KeyCode.ToString()))
			{
				Key key = (Key)Enum.Parse(typeof(Key), e.KeyCode.ToString());
				m_Down[key] = true;
				m_Tapped[key] = true;
			}
		}

		void OnKeyUp(object sender, KeyEventArgs e)
		{
			if (Enum.IsDefined(typeof(Key), e.KeyCode.ToString()))
				m_Down.Remove(Enum.Parse(typeof(Key), e.KeyCode.ToString()));
		}

		void OnMouseMove(object sender, MouseEventArgs e)
		{
			m_Mouse = ((Control)sender).PointToScreen(e.Location);
		}

		public KeyboardState GetCurrentKeyboardState()
		{
			return new KeyboardState(m_Down, m_Tapped);
		}

		public MouseState CurrentMouseState
		{
			get
			{
				MouseState state;
				state.X = m_Mouse.X - m_MouseRead.X;
				state.Y = m_Mouse.Y - m_MouseRead.Y;
				m_MouseRead = m_Mouse;
				return state;
			}
		}
	}
}
