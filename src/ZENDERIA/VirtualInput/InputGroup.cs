/*
 * The empty structs serve only as type arguments naming each kind of input. InputGroup keeps the
 * input name and device for subclasses, and Dispose calls the abstract dispose_managed; the
 * parameterless constructor leaves both fields null.
 */
using System;

namespace ZENDERIA.VirtualInput
{
    public struct ButtonState { }
    public struct JoyStickState { }
    public struct Track6DofState { }

    /// <summary>
    /// 一组来自设备同一输入的数据
    /// </summary>
    public abstract class InputGroup<T> : IDisposable
    {
        protected readonly string m_inputName;
        protected readonly DeviceReceiver m_device;

        protected InputGroup()
        {
        }

        protected InputGroup(string inputName, DeviceReceiver device)
        {
            m_inputName = inputName;
            m_device = device;
        }

        protected abstract void dispose_managed();

        public void Dispose()
        {
            dispose_managed();
        }
    }
}
