/*
 * Describes a disposable input device with a name and a count of inputs; Init takes an option
 * string and returns an int, TryUpdate receives elapsed time, and values are read by index or,
 * through GetDatas, by name.
 */
using System;

namespace ZENDERIA.VirtualInput
{
    public interface IDeviceDriver : IDisposable , INamedDataOutputer<float>
    {
        string deviceName { get; }
        int inputSize { get; }
        int Init(string opt);
        void TryUpdate(float deltaTime);
        float[] GetInput(int index);
        string GetInputName(int index);
    }
}
