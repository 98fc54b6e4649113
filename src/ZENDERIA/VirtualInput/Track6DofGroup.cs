/*
 * Tracker input group bound to the "6dof_tracker" channel rather than the velocity channel; it
 * passes the device to the base and keeps it in m_dataOuter.
 */
using System;

namespace ZENDERIA
{
    namespace VirtualInput
    {
        public partial class Track6DofGroup : InputGroup<Track6DofState>, IDisposable
        {
            public Track6DofGroup(DeviceReceiver device)
                : base(ZenderiaCSharpe.Tracker6Dof, device)
            {
                m_dataOuter = device;
            }

            #region IDisposable Support

            /// <summary>
            /// There is nothing tracker-specific to release.
            /// </summary>
            protected override void dispose_managed()
            {

            }
            #endregion
        }
    }
}
