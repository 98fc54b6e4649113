/*
 * Joystick input group bound to the "joystick" channel of the given device; it passes the device
 * to the base and also keeps it in m_dataOuter.
 */
using System;

namespace ZENDERIA
{
    namespace VirtualInput
    {
        public partial class JoyStickGroup : InputGroup<JoyStickState>, IDisposable
        {
            private const int MAX_STICKS = 8;

            public JoyStickGroup(DeviceReceiver device)
                : base(ZenderiaCSharpe.JoystickInputName, device)
            {
                m_dataOuter = device;
            }

            #region IDisposable Support

            /// <summary>
            /// There are no joystick-specific managed resources to release.
            /// </summary>
            protected override void dispose_managed()
            {

            }
            #endregion
        }
    }
}
