/*
 * Simulates a lossy, delayed link. Send and Input copy the bytes and queue them with a due time of
 * now plus the generator's delay. Update, called each frame, releases due entries through
 * OnSendData or OnRecvData and drops each one with probability about m_lossRate. Both directions
 * share one queue and one clock, and nothing is delivered outside Update.
 */
using System.Collections.Generic;
using System;


namespace ZENDERIA{
	namespace NetworkSimulate{
		/// <summary> 
        /// 网络模拟器，用于测试视景同步中的长丢包，网络延迟等环境.
        /// </summary>
		public class NetworkSimulator{
			public delegate void DataDelegate( byte[] data , int len);
			public event DataDelegate OnSendData;
			public event DataDelegate OnRecvData;

	        enum DataProcessType{
	            Input,
	            Output
	        }

	        struct DataInfo{
	            public DataProcessType dpt;
	            public uint time;
	            public byte[] data;
	            public int len;
	        }

	        /// <summary>
	        /// Entries stay in insertion order and Update checks only the head, so an entry due
	        /// earlier waits behind a head that is not yet due; this can happen when the delay
	        /// generator varies.
	        /// </summary>
	        List<DataInfo> m_DataProcessList = new List<DataInfo>();

			/// <summary>
			/// Initializes a new instance of the <see cref="ZENDERIA.NetworkSimulate.NetworkSimulator"/> class.
			/// </summary>
			/// <param name="lossRate">Loss rate.丢包率</param>
			/// <param name="delay">IDelayGenerator.</param>
			public NetworkSimulator( float lossRate , IDelayGenerator delay ){
				m_lossRate = lossRate;
				m_delayGenerator = delay;
				m_timeGeter = new IClockTimeGeter();
			}


			/// <summary>
			/// 每帧更新
			/// </summary>
			public void Update(){
				uint time = m_timeGeter.GetTime();
				while(m_DataProcessList.Count > 0){
					if(m_DataProcessList[0].time <= time){
						DataInfo di = m_DataProcessList[0];
						m_DataProcessList.RemoveAt(0);

						// The draw is in [0,1), so with m_lossRate 0.2 about 20% of due entries
						// are dropped, and a rate of 1 or more drops all of them; a dropped entry
						// is removed from the queue either way.
						float random = (float)m_random.NextDouble();

						if(random > m_lossRate){
							switch(di.dpt){
							case DataProcessType.Input:
								if(OnRecvData != null)
									OnRecvData(di.data , di.len);
								break;
							case DataProcessType.Output:
								if(OnSendData != null)
									OnSendData(di.data , di.len);
								break;
							}
						}
					}
					else
						break;
				}
			}

			/// <summary>
			/// 外部发送数据
			/// </summary>
			/// <param name="_data">Data.</param>
			/// <param name="_len">Length.</param>
			public void Send( byte[] _data , int _len){
					// The copy lets the caller reuse its buffer right after the call; if _len
					// exceeds _data's length, Array.Copy throws.
					byte[] data = new byte[_len];
					Array.Copy(_data , data , _len);
					// The delay is in seconds, scaled to milliseconds: 0.25 gives a due time of
					// now + 250.
					m_DataProcessList.Add( new DataInfo(){
							dpt = DataProcessType.Output ,
							time = m_timeGeter.GetTime() + (uint)(m_delayGenerator.GetDelay() * 1000.0f),
							data = data,
							len = _len,
					} );
					
			}

			/// <summary>
			/// 外部驱动数据输入
			/// </summary>
			/// <param name="_data">Data.</param>
			/// <param name="_len">Length.</param>
			public void Input( byte[] _data , int _len){
					byte[] data = new byte[_len];
					Array.Copy(_data , data , _len);
					m_DataProcessList.Add( new DataInfo(){
							dpt = DataProcessType.Input ,
							time = m_timeGeter.GetTime() + (uint)(m_delayGenerator.GetDelay() * 1000.0f),
							data = data ,
							len = _len
					} );
					
			}

			private float m_lossRate; 
			private IDelayGenerator m_delayGenerator;
			private ITimeGeter m_timeGeter;
			private System.Random m_random = new System.Random();
		}
	}

	
}
