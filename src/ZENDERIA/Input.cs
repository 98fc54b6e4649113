/*
 * Static facade over one remote device: the button, joystick and 6DoF tracker groups are all built
 * on the same DeviceDriverRemote, and the public queries read from them by id. Update forwards the
 * frame's delta time to all three groups.
 */
using UnityEngine;

namespace ZENDERIA
{
    public class Input
    {
        /// <summary>
        /// Static initializers run in textual order, so the device exists before the three groups
        /// receive it.
        /// </summary>
        static VirtualInput.DeviceDriverRemote s_remoteDevice = new VirtualInput.DeviceDriverRemote();
        static VirtualInput.ButtonGroup s_btnGroup = new VirtualInput.ButtonGroup(s_remoteDevice);
        static VirtualInput.JoyStickGroup s_stkGroup = new VirtualInput.JoyStickGroup(s_remoteDevice);
        static VirtualInput.Track6DofGroup s_trkGroup = new VirtualInput.Track6DofGroup(s_remoteDevice);

        public static VirtualInput.ButtonGroup.State ButtonState(int id)
        {
            return s_btnGroup.ButtonState(id);
        }

        public static float ButtonValue(int id)
        {
            return s_btnGroup.ButtonValue(id);
        }

        public static Vector2 JoystickValue(int id)
        {
            return s_stkGroup.JoyStickValue(id);
        }

        public static Vector3 TrackerPositioin(int id)
        {
            return s_trkGroup.GetTrackerPosition(id);
        }

        public static Quaternion TrackerRotation(int id)
        {
            return s_trkGroup.GetTrackerRotation(id);
        }

        /// <summary>
        /// Edit模式使用的后台远程设备
        /// </summary>
        internal static VirtualInput.DeviceDriverRemote remoteDriver
        {
            get { return s_remoteDevice; }
        }

        internal static void Update(float deltaTime)
        {
            // Groups update in button, joystick, tracker order.
            s_btnGroup.Update(deltaTime);
            s_stkGroup.Update(deltaTime);
            s_trkGroup.Update(deltaTime);
        }
    }
}
