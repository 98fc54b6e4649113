/*
 * Each override calls the ZenderiaCSharpe method of the same name with the same arguments and
 * returns its result; the class holds no state of its own.
 */
namespace ZENDERIA
{
    namespace VirtualInput
    {
        /// <summary>
        /// Forwards every DeviceReceiver call to the native zenderiaPInvoke library.
        /// </summary>
        public partial class DeviceDriverRemote : DeviceReceiver
        {
            public override void Init()
            {
                ZenderiaCSharpe.Init();
            }

            public override void Update(int clock)
            {
                ZenderiaCSharpe.Update(clock);
            }

            public override void Release()
            {
                ZenderiaCSharpe.Release();
            }

            public override int GetInputLength(string input)
            {
                return ZenderiaCSharpe.GetInputLength(input);
            }

            public override bool GetInput(string input, int len, out float[] out_data)
            {
                // The native call fills a caller-supplied array, so exactly len floats are
                // allocated here. A float array is blittable, so P/Invoke pins it and the native
                // writes land in this array.
                out_data = new float[len];
                return ZenderiaCSharpe.GetInput(input, len, out_data);
            }
        }
    }
}
