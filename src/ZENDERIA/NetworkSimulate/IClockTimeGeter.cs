/*
 * Wall-clock time in milliseconds; the uint cast keeps only the low 32 bits.
 */
using System;

namespace ZENDERIA{
	namespace NetworkSimulate{
		public class IClockTimeGeter : ITimeGeter{
			public uint GetTime(){
				return (uint)(DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
			}
		}
	}
}
