/*
 * Reads joystick values in pairs from the joystick channel, fetching the data once at construction
 * and again on each Update.
 */
using UnityEngine;

namespace ZENDERIA{
    namespace VirtualInput{
        public partial class JoyStickGroup : IInputAnalyser{

			public JoyStickGroup(INamedDataOutputer<float> _dataOuter){
				m_dataOuter = _dataOuter;
				m_datas = _dataOuter.GetDatas(DeviceDriverGlobal.DD_JOYSTICKINPUTNAME);
				// If the channel gives null here, m_stickCount stays 0 and every id returns zero.
				if(m_datas != null)
					m_stickCount = m_datas.Length / 2;
			}

			public void Update(float deltaTime){
				m_datas = m_dataOuter.GetDatas( DeviceDriverGlobal.DD_JOYSTICKINPUTNAME );
				if(m_datas != null)
					m_stickCount = m_datas.Length / 2;
			}

			/// <summary>
			/// Gets the joy stick value.
			/// </summary>
			/// <returns>The joy stick value.</returns>
			/// <param name="id">index</param>
			public Vector2 JoyStickValue(int id){
				if(id < m_stickCount){
					// Stick id reads floats 2·id and 2·id + 1 as x and y. With 5 floats
					// m_stickCount is 2, so the odd last value is never read.
					return new Vector2(m_datas[id*2] , m_datas[id*2 + 1]);
				}
				return Vector2.zero;
			}
			#region impl

			private INamedDataOutputer<float> m_dataOuter;
			private float[] m_datas;
			private int m_stickCount;

			#endregion
		}
	}
}
