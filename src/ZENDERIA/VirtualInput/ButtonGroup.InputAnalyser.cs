/*
 * Tracks the button channel frame by frame: Update fetches the current values, compares each one
 * with the value from the previous frame, and stores a state per button, which ButtonState and
 * ButtonValue then read by index.
 */
using UnityEngine;
using System;

namespace ZENDERIA{
	namespace VirtualInput{	

		public partial class ButtonGroup : IInputAnalyser{
		    public enum State{
		        Idle = 0,
		        Down,
		        Up,
		        Hold,
		        /// <summary>
		        /// Aliases of the same values, so PRESSED equals Down and REALESED equals Up.
		        /// </summary>
		        PRESSED = Down,
		        REALESED = Up
		    }

			public ButtonGroup(INamedDataOutputer<float> _dataOuter){
				m_dataOuter = _dataOuter;
			}


			public void Update(float deltaTime){
				float[] curDatas = m_dataOuter.GetDatas(DeviceDriverGlobal.DD_BUTTONINPUTNAME);

				if(curDatas != null){
					if(m_dataBuf == null){
						m_dataBuf = new float[curDatas.Length];
						m_states = new State[curDatas.Length];
					}
					else if(curDatas.Length > m_dataBuf.Length){
						float[] buf = new float[curDatas.Length];
						State[] states = new State[curDatas.Length];
						Array.Copy( m_dataBuf , buf , m_dataBuf.Length);
						Array.Copy( m_states , states , m_states.Length);
						m_dataBuf = buf;
						m_states = states;
					}

					for(int i = 0 ; i < curDatas.Length ; i++){
						// The previous pressed bit is shifted left and ORed with the current one:
						// 0 then 0 gives 0 Idle, 0 then non-zero gives 1 Down, non-zero then 0
						// gives 2 Up, and both non-zero give 3 Hold. For example, an old 0 and a
						// new 0.7 give Down.
						m_states[i] = (State)(bool2int(m_dataBuf[i] != 0) << 1 | bool2int(curDatas[i] != 0) );
						m_dataBuf[i] = curDatas[i];
					}
				}
			}

		    public State ButtonState(int id){
		        if(m_states != null && id < m_states.Length)
		            return m_states[id];
		        // With no data yet, or an id past the buffer, the state is Idle.
		        return State.Idle;
		    }

			public float ButtonValue(int id){
		        if(m_states != null && id < m_states.Length)
		            return m_dataBuf[id];
		        return 0;
		    }
			#region impl

			private INamedDataOutputer<float> m_dataOuter;
			private float[] m_dataBuf;
	        private State[] m_states;

			private static int bool2int(bool b){
	            return b ? 1 : 0;
	        }
			#endregion
		}	
	}
}
