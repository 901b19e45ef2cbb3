/*
 * Wraps one DirectInput device, either keyboard or mouse, chosen in the constructor; any other
 * device type falls back to keyboard. The device is acquired non-exclusive and background, so
 * other windows still get input and state can be read without focus. Each getter reads from
 * whichever device was created, so callers must use the getter that matches the type.
 */
namespace Tron
{
	using System;
    using Microsoft.DirectX.DirectInput;
    using System.Windows.Forms;


    public class Input
    {
        #region varaibles
        private Device m_DeviceDI = null;

        private KeyboardState m_Keyboard = null;
        private MouseState m_Mouse;
        private IntPtr m_Handle;
        #endregion
        #region " Properties "
        public Device DeviceDI
        {
            get {return m_DeviceDI;}
        }
        #endregion
        #region " Methods "
        /// <summary>
        /// The handle must be set before either Create method runs, because SetCooperativeLevel
        /// uses it.
        /// </summary>
        public Input(IntPtr handle, InputDeviceType deviceType)
        {
            m_Handle = handle;

            switch(deviceType)
            {
                case InputDeviceType.KEYBOARD:
                    CreateKeyboardDevice();
                    break;

                case InputDeviceType.MOUSE:
                    CreateMouseDevice();
                    break;

                default:
                    CreateKeyboardDevice();
                    break;
            }
        }

        private void CreateMouseDevice()
        {
            m_DeviceDI = new Device(SystemGuid.Mouse);

            m_DeviceDI.SetCooperativeLevel(m_Handle, CooperativeLevelFlags.NonExclusive |
                                                    CooperativeLevelFlags.Background);

            // Relative axis mode: the mouse state reports movement since the last read rather than
            // an absolute position.
            m_DeviceDI.Properties.AxisModeAbsolute = false;	
            m_DeviceDI.Acquire();
        }

        public MouseState GetMouseState()
        {	
            // Polls the state right now and keeps a copy in m_Mouse.
            m_Mouse = m_DeviceDI.CurrentMouseState;
            return m_Mouse;
        }

        private void CreateKeyboardDevice()
        {
            m_DeviceDI = new Device(SystemGuid.Keyboard);
            
            m_DeviceDI.SetCooperativeLevel(m_Handle, CooperativeLevelFlags.NonExclusive |
                                                    CooperativeLevelFlags.Background);
            m_DeviceDI.Acquire();
        }

        public KeyboardState GetKeyboardState()
        {
            m_Keyboard = m_DeviceDI.GetCurrentKeyboardState();
            return m_Keyboard;
        }

        #endregion 
    }
}
