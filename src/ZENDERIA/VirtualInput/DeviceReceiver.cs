/*
 * An abstract device that is initialised, updated with an integer clock and released, and that
 * gives named float inputs either through a length query and copy or through GetDatas.
 */
namespace ZENDERIA.VirtualInput
{
    /// <summary>
    /// 接收设备输入的设备：按输入名取得数据
    /// </summary>
    public abstract class DeviceReceiver : INamedDataOutputer<float>
    {
        public abstract void Init();
        public abstract void Update(int clock);
        public abstract void Release();
        public abstract int GetInputLength(string input);
        public abstract bool GetInput(string input, int len, out float[] out_data);
        public abstract float[] GetDatas(string name);
    }
}
