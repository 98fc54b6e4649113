/*
 * Holds a loaded driver module's handle together with delegates for its exported functions. Each
 * delegate is declared cdecl so that it can be bound to a native function pointer. The name,
 * device-name and input functions return raw IntPtr results that the caller has to read itself.
 */
using System;
using System.Runtime.InteropServices;

namespace ZENDERIA.VirtualInput
{
    /// <summary>
    /// 已加载的设备驱动模块及其导出函数
    /// </summary>
    public struct DeviceModule
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int InitFunc(IntPtr opt);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void ReleaseFunc();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate void UpdateFunc(float deltaTime);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate IntPtr DeviceNameFunc();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate int InputSizeFunc();
        /// <summary>
        /// The name is marshalled as a null-terminated ANSI string.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate IntPtr GetInputFunc([MarshalAs(UnmanagedType.LPStr)] string name);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate IntPtr GetIndexInputFunc(int index);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)] public delegate IntPtr GetIndexInputName(int index);

        public IntPtr hModule;
        public InitFunc initFunc;
        public ReleaseFunc releaseFunc;
        public UpdateFunc updateFunc;
        public DeviceNameFunc deviceNameFunc;
        public InputSizeFunc inputSizeFunc;
        public GetInputFunc getInputFunc;
        public GetIndexInputFunc getIndexInputFunc;
        public GetIndexInputName getIndexInputNameFunc;

        public bool Valid
        {
            // Only the handle is checked, so a struct with a non-zero handle counts as valid even
            // when its delegates are null.
            get { return hModule != IntPtr.Zero; }
        }
    }

    /// <summary>
    /// 设备驱动模块返回的一个输入的数据
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct InputData
    {
        /// <summary>
        /// Sequential layout keeps the fields in declared order, so the struct can be marshalled
        /// from native memory.
        /// </summary>
        public int channel;
        public IntPtr datas;
    }
}
