/*
 * Button input group bound to the "button" channel of the given device; it passes the device to
 * the base and also keeps it in m_dataOuter.
 */
using System;

namespace ZENDERIA
{
    namespace VirtualInput
    {
        public partial class ButtonGroup : InputGroup<ButtonState>, IDisposable
        {
            private const int MAX_BUTTON = 8;

            public ButtonGroup(DeviceReceiver device)
                : base(ZenderiaCSharpe.ButtonInputName, device)
            {
                m_dataOuter = device;
            }

            #region IDisposable Support

            /// <summary>
            /// There is nothing group-specific to release.
            /// </summary>
            protected override void dispose_managed()
            {
            }
            #endregion

        }
    }
}
